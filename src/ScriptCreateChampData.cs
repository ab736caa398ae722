/*
 * Reads the championships JSON text asset from Resources and turns each object under "data" into a
 * ChampInfo.
 */
using UnityEngine;
using System.Collections.Generic;
using PrineFen.Circuit;

public class ScriptCreateChampData
{
    /// <summary>
    /// Create appends to this list, so a second call on the same instance returns every entry
    /// twice.
    /// </summary>
    private List<ChampInfo> calendars = new List<ChampInfo>();
    public static string relativePath = "Configuration/ChampionshipsData";


    public  List<ChampInfo> Create()
	{
		var obj = Resources.Load<TextAsset>(relativePath);
		Dictionary<string, object> data = IPMiniJSON.Json.Deserialize(obj.text) as Dictionary<string, object>;
		List<object> l = data ["data"] as List<object>;

		foreach( Dictionary<string, object> d in l )
		{
			ChampInfo champInfo = new ChampInfo();
			champInfo.FromDictionary (d);
			calendars.Add (champInfo);
		}

		return calendars;
	}
}
