/*
 * Picks the first or second skill, fixed at values 0 and 1.
 */
using UnityEngine;

namespace PrineFen.Garage
{
	public enum SkillNumber
	{
		First = 0,
		Second = 1
	}
}
