/*
 * Loads driver base records from a JSON payload and answers lookups over them, grouped by
 * championship tier. InitData must run first: it deserializes the payload, wraps each record in a
 * DriverDataItem and passes it to _AddToData. _AddToData keeps two tables in step: the drivers of
 * each tier, and the highest MaxSkillLevel seen per skill in that tier. The query methods only
 * read these tables, so they throw if InitData has not run or if the tier is absent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using IPMiniJSON;
using IxvoZo;
using PrineFen;
using PrineFen.Teams;
using PrineFen.TeamMembers;

public class DriversDataConfigurator : InstantiatedSingleton<DriversDataConfigurator>
{
    /// <summary>
    /// Drivers grouped by tier, in the order they appear in the payload.
    /// </summary>
    Dictionary<ChampionshipLevel,List<DriverDataItem>> _items;
    /// <summary>
    /// Per tier, the largest MaxSkillLevel seen so far for each of Attack, Defense, Stamina and
    /// Technique.
    /// </summary>
    Dictionary<ChampionshipLevel,Dictionary<SkillType,int>> _itemsMax;

    public DriversDataConfigurator()
    {
    }

    public Dictionary<ChampionshipLevel,List<DriverDataItem>> Items { get { return _items; } }

    /// <summary>
    /// Expects a top-level "data" array of objects. Both tables are rebuilt from scratch, so a
    /// second call replaces all earlier data.
    /// </summary>
    public void InitData (string serializedData)
    {
        Dictionary<string,object> d = (Dictionary<string,object>) Json.Deserialize (serializedData);
        List<object> tData = (List<object>)d ["data"];

        _items = new Dictionary<ChampionshipLevel, List<DriverDataItem>> ();
        _itemsMax = new Dictionary<ChampionshipLevel, Dictionary<SkillType, int>> ();
        for (int i = 0; i < tData.Count; i++) {
			Dictionary<string,object> data = (Dictionary<string,object>)tData [i];
            DriverDataItem item = new DriverDataItem (data);
            _AddToData (item);
        }
    }
    /// <summary>
    /// Picks uniformly among the tier's drivers whose Rarity lies in the inclusive range
    /// [minRarity, maxRarity]. Range(0, Count) excludes its upper bound, so the index runs
    /// 0..Count-1. At least one driver must match; with none, options[0] throws.
    /// </summary>
    public DriverDataItem GetRandomDriverBase(ChampionshipLevel tier, int minRarity, int maxRarity)
    {
        List<DriverDataItem> options = new List<DriverDataItem>();
        foreach( var item in _items[tier])
        {
            if( item.Rarity >= minRarity && item.Rarity <= maxRarity)
            {
                options.Add(item);
            }
        }

        int rnd = UnityEngine.Random.Range(0, options.Count);
        return options[rnd];
    }

    /// <summary>
    /// Linear search across every tier. It returns the first driver with a matching Id, or null if
    /// none matches.
    /// </summary>
    public DriverDataItem GetDriverBase(string id)
    {
        foreach( var item in _items)
        {
            foreach(var driverItem in item.Value)
            {
                if(driverItem.Id == id)
                {
                    return driverItem;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Throws KeyNotFoundException when the tier has no drivers loaded.
    /// </summary>
    public int GetMaxSkillValue(ChampionshipLevel tier, SkillType st)
    {
        return _itemsMax[tier][st];
    }

    /// <summary>
    /// Returns the largest of the tier's four skill maxima. For example, maxima of 5, 8, 3 and 6
    /// give 8. Because the result starts at 0, it never goes below 0.
    /// </summary>
    public int GetMaxSkillValueAll(ChampionshipLevel tier)
    {
        int maxVal = 0;
        foreach (KeyValuePair<SkillType, int> kp in _itemsMax[tier])
        {
            if (kp.Value > maxVal)
            {
                maxVal = kp.Value;
            }
        }
        return maxVal;
    }

    void _AddToData(DriverDataItem d)
    {
        // Creates the tier's list the first time a driver of that tier is added.
        if (!_items.ContainsKey(d.Tier) || _items [d.Tier].Count == 0) {
            _items.Add (d.Tier, new List<DriverDataItem> ());
        }

        _items [d.Tier].Add (d);

        #region MAX SKILLS
        // The first driver of a tier seeds all four maxima. Each later driver raises a maximum
        // only when its own value is larger: an Attack maximum of 5 followed by a driver with 7
        // becomes 7.
        if (_itemsMax.ContainsKey (d.Tier)) {
            if (_itemsMax [d.Tier].ContainsKey(SkillType.Attack) && d.AttackSkill.MaxSkillLevel > _itemsMax [d.Tier] [SkillType.Attack])
            {
                _itemsMax [d.Tier] [SkillType.Attack] = d.AttackSkill.MaxSkillLevel;
            }
            if (_itemsMax [d.Tier].ContainsKey(SkillType.Defense) && d.DefenseSkill.MaxSkillLevel > _itemsMax [d.Tier] [SkillType.Defense]) {
                _itemsMax [d.Tier] [SkillType.Defense] = d.DefenseSkill.MaxSkillLevel;
            }
            if (_itemsMax [d.Tier].ContainsKey(SkillType.Stamina) && d.StaminaSkill.MaxSkillLevel > _itemsMax [d.Tier] [SkillType.Stamina]) {
                _itemsMax [d.Tier] [SkillType.Stamina] = d.StaminaSkill.MaxSkillLevel;
            }
            if (_itemsMax [d.Tier].ContainsKey(SkillType.Technique) && d.TechniqueSkill.MaxSkillLevel > _itemsMax [d.Tier] [SkillType.Technique]) {
                _itemsMax [d.Tier] [SkillType.Technique] = d.TechniqueSkill.MaxSkillLevel;
            }
        }
        else {
            Dictionary<SkillType, int> kp = new Dictionary<SkillType, int> ();
            kp.Add (SkillType.Attack, d.AttackSkill.MaxSkillLevel);
            kp.Add (SkillType.Defense, d.DefenseSkill.MaxSkillLevel);
            kp.Add (SkillType.Stamina, d.StaminaSkill.MaxSkillLevel);
            kp.Add (SkillType.Technique, d.TechniqueSkill.MaxSkillLevel);
            _itemsMax.Add (d.Tier, kp);
        }
        #endregion
    }
}
