/*
 * Rank entry for one driver in a standings table, with team name and id, rank and points. It
 * converts to and from a string-keyed dictionary for JSON.
 */
using UnityEngine;
using System.Collections.Generic;
using PrineFen.TeamMembers;
using System;

[System.Serializable]
public class DriverRank : JsonSerializableModel
{
    public IDriver driver;
    public string teamName;
    public string teamId;
    public int rank;
    public int points;

    public DriverRank(IDriver d, string t, string tId, int r, int p)
    {
        driver = d;
        teamName = t;
        teamId = tId;
        rank = r;
        points = p;
    }

    public DriverRank(string serializedData)
    {
        FromSerializedData(serializedData);
    }

    public override Dictionary<string, object> ToDictionary()
    {
        Dictionary<string, object> d = new Dictionary<string, object>();

        // The driver is stored as its own serialized string, empty when there is no driver, so the
        // dictionary holds only plain values.
        string serializedDriver = string.Empty;
        if (driver != null)
        {
            serializedDriver = driver.SerializedData;
        }

        d.Add("driver", serializedDriver);
        d.Add("teamName", teamName);
        d.Add("teamId", teamId);
        d.Add("rank", rank);
        d.Add("points", points);

        return d;
    }

    public override void FromDictionary(Dictionary<string, object> data)
    {
        string serializedDriver = Convert.ToString(data["driver"]);
        // An empty driver string leaves driver unchanged instead of building a Driver from it.
        if (!string.IsNullOrEmpty(serializedDriver))
            driver = new Driver(serializedDriver);

        this.teamName = Convert.ToString(data["teamName"]);
        this.teamId = Convert.ToString(data["teamId"]);
        // Convert.ToInt32 accepts whatever numeric type the parsed dictionary holds for these
        // keys.
        this.rank = Convert.ToInt32(data["rank"]);
        this.points = Convert.ToInt32(data["points"]);
    }
}
