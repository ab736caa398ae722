/*
 * A ranking entry that pairs a team with its rank and points, and converts to and from a
 * dictionary. Only team, rank and points are converted; the four placing counters keep whatever
 * values they already hold.
 */
using System;
using System.Collections.Generic;
using IPMiniJSON;
using PrineFen.Teams;
using IxvoZo;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class TeamRank :JsonSerializableModel
{
	public ITeam team;
	public int rank;
	public int points;
    public int numFirst;
    public int numSecond;
    public int numThird;
    public int numPodium;

    public TeamRank(ITeam t, int r, int p)
    {
		this.team = t;
		this.rank = r;
		this.points = p;
	}

    public TeamRank(string serializedData)
    {
        FromSerializedData(serializedData);
    }

    public override Dictionary<string,object> ToDictionary()
	{
		Dictionary<string,object> data = new Dictionary<string, object >();
		
		// The team is stored as a nested JSON string, which FromDictionary parses back into a new
		// Team.
		data.Add("team",this.team.SerializedData);
		data.Add("rank", this.rank);
		data.Add("points",this.points);
		
		return data;
	}


	public override void FromDictionary(Dictionary<string,object> data)
	{
		this.team = new Team(Convert.ToString(data["team"]));
		// Convert.ToInt32 accepts whichever numeric type the parsed JSON yields, such as long.
		this.rank = Convert.ToInt32(data["rank"]);
		this.points = Convert.ToInt32(data["points"]);
	}
}
