/*
 * Holds one championship's settings as public fields, converts them to and from a string-keyed
 * dictionary for JSON storage, and builds its circuit list on demand from per-track text
 * resources. FromDictionary reads tracks and tracksLaps from ';'-joined strings under the keys
 * racesIds and laps, the same form ToDictionary writes. Circuits loads on first read and caches
 * the list, so tracks must be set before then.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using IPMiniJSON;
using PrineFen;
using PrineFen.Circuit;
using IxvoZo;
using PrineFen.Teams;
using IxvoZo.Serialize;
using DradeVio.Teams;
using PrineFen.Cars;

[System.Serializable]
public class ChampInfo: JsonSerializableModel
{
	#region classVariables
	#region class to serialize
	public int			reward;
	public string		id;
	public TypeChampionship		type;
	public string 		name;
	public string		description;
	public int 			tier;
	public int			numRaces;
	public int 			months;
	public int 			turnsForRace;
	public int			numTeams;
	public bool			essential;
	/// <summary>
	/// Track ids in race order; LoadCircuit resolves each one to a resource and gives it round
	/// index + 1.
	/// </summary>
	public string[]		tracks;
	public int[]		tracksLaps;
	public int			round;

	#endregion
	#region non serializable
	/// <summary>
	/// Cache filled by LoadCircuit; it stays null until Circuits is first read.
	/// </summary>
	private List<CircuitInfo>						_circuits;
	#endregion
	#endregion
	#region properties
	public List<CircuitInfo> Circuits
	{
		get 
		{
			if (_circuits == null)
				LoadCircuit ();
			
			return this._circuits;
		}
	}
	#endregion

	/// <summary>
	/// Rebuilds the list from scratch on each call, replacing any cached circuits. For a track id X
	/// it loads the text asset TrackFiles/XInfo, parses it as JSON and fills a CircuitInfo from the
	/// resulting dictionary.
	/// </summary>
	public void LoadCircuit()
	{
		this._circuits = new List<CircuitInfo> ();
		for (int i = 0; i < tracks.Length; ++i) 
		{
			string text = Resources.Load<TextAsset> (String.Format ("TrackFiles/{0}{1}", tracks[i], "Info")).text;
			Dictionary<string,object> dataDictionary = Json.Deserialize (text) as Dictionary<string,object>;
			CircuitInfo infoCurc = new CircuitInfo();
			infoCurc.FromDictionary(dataDictionary);
			// round starts with 1
			infoCurc.round = i + 1;
			this._circuits.Add (infoCurc);
		}
	}

	#region LOADING STUFF
	#region ToDictionary
	public override Dictionary<string, object> ToDictionary()
	{   
		Dictionary<string, object> champInfoDict = new Dictionary<string, object>();
		
		champInfoDict.Add("id", this.id);
		champInfoDict.Add("type", (int)type);
		champInfoDict.Add("name", this.name);
		champInfoDict.Add("description", this.description);
		champInfoDict.Add("tier", tier);
		champInfoDict.Add("numRaces", this.numRaces);
		champInfoDict.Add("months", this.months);
		champInfoDict.Add("turnsForRace", this.turnsForRace);
		champInfoDict.Add("numTeams", this.numTeams);
		champInfoDict.Add("essential", this.essential);
		champInfoDict.Add("reward", this.reward);
		champInfoDict.Add("round", this.round);
		// Tracks ["a","b"] become "a;b". FromDictionary splits on ';' to restore them, so a track
		// id must not contain ';'.
		string race_ids = string.Join(";", this.tracks);
		champInfoDict.Add("racesIds", race_ids);
		// Laps [3,5] become "3;5".
		string race_laps = string.Join(";", System.Array.ConvertAll<int, string> (this.tracksLaps, (int l) => Convert.ToString (l)));
		champInfoDict.Add("laps", race_laps);
		
		return champInfoDict;
	}
	#endregion

	#region FromDict
	/// <summary>
	/// The indexer throws KeyNotFoundException if id, name, tier, numRaces, months, turnsForRace,
	/// numTeams, essential, reward, racesIds or laps is missing; round, description and type are
	/// optional.
	/// </summary>
	public override void FromDictionary(Dictionary<string, object> data)
	{
		this.id = Convert.ToString(data["id"]);
		this.name = Convert.ToString(data["name"]);
		this.tier = Convert.ToInt32(data["tier"]);
		this.numRaces = Convert.ToInt32(data["numRaces"]);
		this.months = Convert.ToInt32(data["months"]);
		this.turnsForRace = Convert.ToInt32(data["turnsForRace"]);
		this.numTeams = Convert.ToInt32(data["numTeams"]);
		this.essential = Convert.ToBoolean(data["essential"]);
		this.reward = Convert.ToInt32(data["reward"]);
		if (data.ContainsKey ("round")) {
			this.round = Convert.ToInt32 (data ["round"]);
		} else {
			// A missing round resets it to 0 rather than keeping the previous value.
			round = 0;
		}
		//Tracks
		string race_ids = Convert.ToString(data["racesIds"]);
		this.tracks = (race_ids).Split(new char[] {';'});

		string race_laps = Convert.ToString (data ["laps"]);
		// Each ';'-separated piece must parse as an integer. An empty laps string yields one empty
		// piece, and Convert.ToInt32 then throws a FormatException.
		this.tracksLaps = System.Array.ConvertAll <string, int > (race_laps.Split (new char[]{ ';' }), new System.Converter<string,int> ((string s)=> { return Convert.ToInt32(s); }));

		// Unlike round, a missing description or type leaves the field as it was.
		if (data.ContainsKey ("description")) {
			this.description = Convert.ToString (data ["description"]);
		}
		if (data.ContainsKey ("type")) {
			this.type = (TypeChampionship)Convert.ToInt32 (data ["type"]);
		}
	}
	#endregion
	#endregion

}
