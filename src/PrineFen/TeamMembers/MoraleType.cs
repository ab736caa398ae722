/*
 * Morale bands High, Normal and Low, returned by IDriver.MoraleLevel.
 */
using UnityEngine;

using IxvoZo.Serialize;

namespace PrineFen.TeamMembers
{
	public enum MoraleType
	{
		High,
		Normal,
		Low
	}
}
