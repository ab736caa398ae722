/*
 * Experience tiers Rookie, Pro and Legend, with explicit values 0, 1 and 2.
 */
using UnityEngine;

using IxvoZo.Serialize;

namespace PrineFen.TeamMembers
{
	public enum ExperienceType
	{
		Rookie = 0,
		Pro = 1,
		Legend = 2
	}
}
