/*
 * Defines a sponsor configuration asset that is loaded once from Resources. On that load it parses
 * the SponsorsData JSON into SponsorDataConf entries. The sponsors list holds id, name and image
 * items set on the asset and found by ID.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class SponsorItemConf
{
	public string id;
	public string name;
	public Sprite image;
}

public class SponsorDataConf : JsonSerializableModel
{
	/// <summary>
	/// The declaration order matters, because FromDictionary maps the file's numbers onto these
	/// values by position.
	/// </summary>
	public enum SponsorDataConfDifficulty { Easy, Medium, Hard	}
	public string id;
	public string name;
	public int qualPos;
	public int scQualReward;
	public int racePos;
	public int scRaceReward;
	public int driversChampionshipPos;
	public int scDriversChampionshipReward;
	public int constructorsChampionshipPos;
	public int scConstructorsChampionshipReward;
	public int tier;
	public int duration;
	public SponsorDataConfDifficulty difficulty;

	public SponsorDataConf() {

    }

	public SponsorDataConf(string serializedData) {
		FromSerializedData (serializedData);
    }

    public override Dictionary<string, object> ToDictionary()
    {
		//not used
		return null;
    }

    public override void FromDictionary(Dictionary<string, object> data)
    {
		this.id = Convert.ToString(data["id"]);
		this.name = Convert.ToString(data["name"]);
		this.qualPos = Convert.ToInt32(data["qualPos"]);
		this.scQualReward = Convert.ToInt32(data["scQualReward"]);
		this.racePos = Convert.ToInt32(data["racePos"]);
		this.scRaceReward = Convert.ToInt32(data["scRaceReward"]);
		this.driversChampionshipPos = Convert.ToInt32(data["driversChampionshipPos"]);
		this.scDriversChampionshipReward = Convert.ToInt32(data["scDriversChampionshipReward"]);
		this.constructorsChampionshipPos = Convert.ToInt32(data["constructorsChampionshipPos"]);
		this.scConstructorsChampionshipReward = Convert.ToInt32(data["scConstructorsChampionshipReward"]);
		// The file numbers difficulty from 1, so 1 gives Easy, 2 gives Medium and 3 gives Hard.
		this.difficulty = (SponsorDataConfDifficulty)Convert.ToInt32(data["difficulty"]) - 1;
		this.tier = Convert.ToInt32(data["tier"]);
		this.duration = Convert.ToInt32(data["duration"]);
    }
}

public class SponsorConfiguration : ScriptableObject
{
    public List<SponsorItemConf> sponsors;
    public List<SponsorDataConf> sponsorsData;

    private static SponsorConfiguration singleton = null;
    public static SponsorConfiguration Instance
    {
        get
        {
            if (singleton == null)
            {
                singleton = Resources.Load<SponsorConfiguration>("Configuration/SponsorConfiguration");
                // Sponsor data is parsed only when the asset itself was found.
                if (singleton == null)
                {
                    Debug.LogError("SponsorConfiguration not exists!");
                } else
                {
                    singleton.LoadDataConf();
                }
            }

            return singleton;
        }
    }

    public SponsorItemConf GetSponsorById(string id)
    {
		// Returns null for an unknown ID, and the first match when IDs repeat.
		SponsorItemConf siConf = sponsors.Find (s => s.id == id);
        return siConf;
    }

	public void LoadDataConf() {
		string content = Resources.Load<TextAsset>("Configuration/SponsorsData").text;
		Dictionary<string, object> data = IPMiniJSON.Json.Deserialize(content) as Dictionary<string, object>;
		List<object> sponsorsConfData = data ["data"] as List<object>;
		// Replaces the list on each call, so any sponsorsData set on the asset is discarded.
		sponsorsData = new List<SponsorDataConf> ();
		// Each element of "data" must be a JSON object, since the loop casts it to a dictionary.
		foreach (Dictionary<string, object> d in sponsorsConfData) {
			SponsorDataConf sdc = new SponsorDataConf ();
			sdc.FromDictionary (d);
			sponsorsData.Add (sdc);
		}
	}
}
