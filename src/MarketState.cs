/*
 * Holds the current market id and the drivers and engineers markets, and persists them as one JSON
 * object in which each market is stored as its own serialized string. GetJSONString writes that
 * snapshot. DeserializeJSON rebuilds the markets from it and also sets each rebuilt market as the
 * matching controller's SelectedMarket. Clear resets every field and then either deletes or saves
 * the record. PreloadSpritesOnCacheAsync is a coroutine that fills the sprite cache for market
 * members and the current user's drivers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Persistance;
using IPMiniJSON;
using PrineFen.TeamMembers;
using PrineFen.TeamMembersMarket;
using DradeVio.TeamMembersMarket;
using IxvoZo;
using UnityEngine;
using PrineFen.Teams;
using PrineFen.Notifications;

public class MarketState : InstantiatedSingleton <MarketState>, PersistanceJSONInterface {

    /// <summary>
    /// Prefix of the persistence key; GetPathID appends the market id, so id "m1" gives
    /// "LocalMarketState_m1", and a null id gives the bare prefix.
    /// </summary>
    private const string BASE_PATH_ID = "LocalMarketState_";
    private const string ATTR_MARKET_ID = "marketId";
    private const string ATTR_DRIVERS_MARKET = "driversMarket";
    private const string ATTR_ENGINEERS_MARKET = "engineersMarket";

    /// <summary>
    /// Set to true by GetJSONString when an id exists and by DeserializeJSON; only Clear sets it
    /// back to false.
    /// </summary>
    private bool _isLoaded;
    private string _marketId;
    private IDriversMarket _driversMarket;
    private IEngineersMarket _engineersMarket;

    public bool IsLoaded {
        get { return _isLoaded; }
    }

    public string MarketId {
        get { return _marketId; }
        set { _marketId = value; }
    }

    public IDriversMarket DriversMarket {
        get { return _driversMarket; }
        set { _driversMarket = value; }
    }

    public IEngineersMarket EngineersMarket {
        get { return _engineersMarket; }
        set { _engineersMarket = value; }
    }
    
    public string GetPathID () {
        return BASE_PATH_ID + _marketId;
    }

    public void SetPathID (string id) {
        throw new Exception ("method not implemented!");
    }

    /// <summary>
    /// With no market id nothing is written and null is returned, leaving _isLoaded unchanged. Each
    /// market is embedded as its SerializedData string, so the output nests JSON text inside JSON
    /// strings.
    /// </summary>
    public string GetJSONString () {
        if (_marketId == null)
            return null;

        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add(ATTR_MARKET_ID, _marketId);

        if (_driversMarket != null) {
            data.Add(ATTR_DRIVERS_MARKET, _driversMarket.SerializedData);
        }
        
        if (_engineersMarket != null) {
            data.Add(ATTR_ENGINEERS_MARKET, _engineersMarket.SerializedData);
        }

        _isLoaded = true;

        return Json.Serialize(data);
    }

    /// <summary>
    /// The input must be a JSON object, otherwise deserialized is null and the first ContainsKey
    /// throws. Any key that is absent leaves the current field value in place rather than clearing
    /// it.
    /// </summary>
    public void DeserializeJSON (string jsonString) {
        Dictionary<string, object> deserialized = Json.Deserialize(jsonString) as Dictionary<string, object>;

        if (deserialized.ContainsKey(ATTR_MARKET_ID)) {
            _marketId = (string) deserialized[ATTR_MARKET_ID];
        }

        if (deserialized.ContainsKey(ATTR_DRIVERS_MARKET)) {
            // The stored value is the market's own serialized string, which the DriversMarket
            // constructor parses.
            _driversMarket = new DriversMarket((string) deserialized[ATTR_DRIVERS_MARKET]);
            // Loading also changes the controller's selection, so calling this affects whatever
            // reads SelectedMarket.
            DriversMarketController.Instance.SelectedMarket = _driversMarket;
        }
        
        if (deserialized.ContainsKey(ATTR_ENGINEERS_MARKET)) {
            _engineersMarket = new EngineersMarket((string)deserialized[ATTR_ENGINEERS_MARKET]);
            EngineersMarketController.Instance.SelectedMarket = _engineersMarket;

        }


        _isLoaded = true;
    }

	/// <summary>
	/// Fields are nulled before Save or Delete runs, so a save made here happens after the reset.
	/// </summary>
	public void Clear(bool delete = false) {
		_marketId = null;
		_driversMarket = null;
		_engineersMarket = null;
		_isLoaded = false;
		
		if (delete) {
			this.Delete();
		} else {
			this.Save();
		}
	}

	/// <summary>
	/// Each yield waits on one member's sprite load before starting the next, so loads run one
	/// after another. The guards check the backing fields, while the loops read the properties that
	/// return those same fields.
	/// </summary>
	public IEnumerator PreloadSpritesOnCacheAsync() {

		if (_driversMarket != null && _driversMarket.AvailableMembers != null) {
			foreach(var dm in DriversMarket.AvailableMembers)
				yield return TeamMemberToolbox.Instance.LoadSpritesToCacheAsync(dm);
		}

		if (_engineersMarket != null && _engineersMarket.AvailableMembers != null) {
			foreach(var dm in EngineersMarket.AvailableMembers)
				yield return TeamMemberToolbox.Instance.LoadSpritesToCacheAsync(dm);
		}

		// Only Team is checked for null here; FirstDriver and SecondDriver are passed on as they
		// are.
		if (UserState.Instance.CurrentUser.Team != null) {
			yield return TeamMemberToolbox.Instance.LoadSpritesToCacheAsync(UserState.Instance.CurrentUser.Team.FirstDriver);
			yield return TeamMemberToolbox.Instance.LoadSpritesToCacheAsync(UserState.Instance.CurrentUser.Team.SecondDriver);
			foreach(var dm in UserState.Instance.CurrentUser.Team.ReserveDrivers)
				yield return TeamMemberToolbox.Instance.LoadSpritesToCacheAsync(dm);
		}

	}

    

}
