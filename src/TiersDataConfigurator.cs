/*
 * Loads upgrade costs for each championship tier, either from the Configuration/TierUpgradeCost
 * text asset or from a JSON string, into a dictionary keyed by tier. InitData must run before
 * GetTierCostUpgrade, because _items is null until then.
 */
using System.Collections.Generic;
using IxvoZo;
using PrineFen.Teams;
using IPMiniJSON;
using UnityEngine;

public class TiersDataConfigurator : InstantiatedSingleton<TiersDataConfigurator> 
{
	private Dictionary<ChampionshipLevel, TiersDataItem> _items;

    public void InitData()
    {
		string jsonData = Resources.Load<TextAsset>("Configuration/TierUpgradeCost").text;
        InitData(jsonData);
    }

	public void InitData(string serializedData)
	{
		var dict = (Dictionary<string, object>)Json.Deserialize(serializedData);
		var data = (List<object>)dict["data"];

		_items = new Dictionary<ChampionshipLevel, TiersDataItem>();

		for(int i = 0; i < data.Count; i++)
		{
			var tmpEl = (Dictionary<string, object>) data[i];
			var item = new TiersDataItem(tmpEl);
			_AddToData(item);
		}

	}

	/// <summary>
	/// A tier that is missing from the configuration costs 0.
	/// </summary>
	public int GetTierCostUpgrade(ChampionshipLevel l)
	{
		if(_items.ContainsKey(l))
		{
			return _items[l].ScUpgrade;
		}

		return 0;
	}

	private void _AddToData(TiersDataItem t)
	{
		// When a tier appears more than once in the data, the first entry is kept and the later
		// ones are ignored.
		if(!_items.ContainsKey(t.Tier))
		{
			_items.Add(t.Tier, t);
		}
	}
}
