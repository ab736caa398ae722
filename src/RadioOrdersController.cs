/*
 * Keeps the catalogue of radio orders parsed from JSON, sorted by tier unlock, and hands out
 * random rewards from it. Orders whose TierUnlock is at or below the team's tier are eligible. A
 * race end always grants one, and a season end grants one half the time; each grant is added to
 * the current user.
 */
using UnityEngine;
using IxvoZo;
using System;
using System.Collections.Generic;
using IPMiniJSON;
using PrineFen.Teams;

public class RadioOrdersController : InstantiatedSingleton<RadioOrdersController>
{
    private List<ARadioOrder> _roList = new List<ARadioOrder>();

    public List<ARadioOrder> RoList
    {
        get { return _roList; }
    }

    public void InitData(string serializedData)
    {
        TurnEventAction.GetInstance<RadioOrdersNotAvailableAction>("RadioOrdersNotAvailableAction", 0, null).isRepetable = true;
        // The JSON must be an object whose "data" entry is a list. Each element is built by
        // RadioOrderFactory from its "_type" value.
        var list = ((Dictionary<string, object>)Json.Deserialize(serializedData))["data"] as List<object>;
        foreach (var obj in list)
        {
            var dObj = obj as Dictionary<string, object>;
            ARadioOrder r = RadioOrderFactory.make(Convert.ToString(dObj["_type"]), dObj);

            // Orders are appended without clearing, so a second InitData call adds a second copy
            // of each.
            _roList.Add(r);
        }
        //ascending sort
        _roList.Sort((a,b) => a.TierUnlock.CompareTo(b.TierUnlock));
    }

    public bool IsRadioOrderOnCurrentPreset(ARadioOrder ro)
    {
        ARadioOrder[] currentPreset = UserState.Instance.CurrentUser.CurrentPreset;
        foreach(ARadioOrder r in currentPreset)
        {
            if (r.Id == ro.Id) return true;
        }
        return false;
    }

    public ARadioOrder GetRadioOrderById(string id)
    {
        ARadioOrder ro = _roList.Find(x => x.Id == id);
        return ro;
    }

    public ARadioOrder GetRandomRadioOrderIdAtRaceEnd(ITeam team)
    {
        ARadioOrder ro = null;

        // The race-end reward casts the tier enum to int, while the season-end reward below parses
        // the enum name instead.
        int tierUnlock = (int)team.Tier;

        List<ARadioOrder> avaibleRos = new List<ARadioOrder>();
        foreach (ARadioOrder r in RoList)
        {
            if (r.TierUnlock <= tierUnlock)
            {
                avaibleRos.Add(r);
            }
        }

        int rand = UnityEngine.Random.Range(0, avaibleRos.Count);
        ro = avaibleRos[rand];

        UserState.Instance.CurrentUser.AddRadioOrder(ro);

        return ro;
    }

    public ARadioOrder GetRandomRadioOrderIdAtSeasonEnd(ITeam team)
    {
        ARadioOrder ro = null;
        ChampionshipLevel tier = team.Tier;
        // A name such as "Tier3" yields 3. Any name that does not parse after removing "Tier"
        // falls back to 5.
        string tierNumber = tier.ToString().Replace("Tier", string.Empty);
        int tierUnlock;
        if (!int.TryParse(tierNumber, out tierUnlock))
            tierUnlock = 5;

        List<ARadioOrder> avaibleRos = new List<ARadioOrder>();
        foreach (ARadioOrder r in RoList)
        {
            if (r.TierUnlock <= tierUnlock)
            {
                avaibleRos.Add(r);
            }
        }
        
        //50% chance
        if (UnityEngine.Random.Range(0, 2) > 0)
        {
            int rand = UnityEngine.Random.Range(0, avaibleRos.Count);
            ro = avaibleRos[rand];
            UserState.Instance.CurrentUser.AddRadioOrder(ro);
        }

        return ro;
    }

    public void Clear()
    {
        TurnEventAction.GetInstance<RadioOrdersNotAvailableAction>("RadioOrdersNotAvailableAction", 0, null).isRepetable = true;
    }
}
