/*
 * Holds one tier's two upgrade costs. It is read from and written to a dictionary with the keys
 * _tier, _sc and _hc, and the tier is stored as its integer value.
 */
using System.Collections.Generic;
using UnityEngine;

public class TiersDataItem : JsonSerializableModel
{
	private PrineFen.Teams.ChampionshipLevel _tier;
	private int _scUpgrade;
	private int _hcUpgrade;

	public TiersDataItem()
	{
	}

	public TiersDataItem(Dictionary<string, object> data)
	{
		FromDictionary(data);
	}

	public PrineFen.Teams.ChampionshipLevel Tier
	{
		get
		{
			return _tier;
		}
	}

	public int ScUpgrade
	{
		get
		{
			return _scUpgrade;
		}
	}

	public int HcUpgrade
	{
		get
		{
			return _hcUpgrade;
		}
	}

	public override Dictionary<string, object> ToDictionary()
	{
		var data = new Dictionary<string, object>();
		data.Add("_tier", (int)_tier);
		data.Add("_sc", _scUpgrade);
		data.Add("_hc", _hcUpgrade);
		return data;
	}

	public override void FromDictionary(Dictionary<string, object> data)
	{
		// Convert.ToInt32 accepts both the long that MiniJSON produces and the int that
		// ToDictionary writes, so both round trips work. A missing key throws.
		_tier = (PrineFen.Teams.ChampionshipLevel)System.Convert.ToInt32(data["_tier"]);
		_scUpgrade = System.Convert.ToInt32(data["_sc"]);
		_hcUpgrade = System.Convert.ToInt32(data["_hc"]);
	}

}
