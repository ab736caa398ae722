/*
 * Serializable reward table in which each row pairs a finishing position with a points value, and
 * RewardInfo holds the list of rows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using IPMiniJSON;
using PrineFen;
using IxvoZo;
using PrineFen.Teams;
using DradeVio.Teams;
using PrineFen.Cars;

[System.Serializable]
public class RewardRow
{
	#region VARIABLES
	public int position;
	public long points;

	public RewardRow(int position, long points)
	{
		this.points = points;
		this.position = position;
	}
	#endregion

}

[System.Serializable]
public class RewardInfo
{
	#region VARIABLES
	[SerializeField]
	public List<RewardRow>	positions;
	#endregion
}
