/*
 * Loads engineer price records from a JSON payload into per-tier lists and looks up hiring costs.
 * Call InitData before either cost method. Lead costs are read from soft currency and master costs
 * from hard currency.
 */
using System.Collections.Generic;
using UnityEngine;
using IPMiniJSON;
using IxvoZo;

using PrineFen;
using PrineFen.Teams;
using PrineFen.TeamMembers;

public class EngineersDataConfigurator : InstantiatedSingleton<EngineersDataConfigurator>
{
    Dictionary<ChampionshipLevel,List<EngineerDataItem>> _items;

    public EngineersDataConfigurator()
    {
    }
    
    public void InitData (string serializedData)
    {
        Dictionary<string,object> d = (Dictionary<string,object>) Json.Deserialize (serializedData);
        List<object> tData = (List<object>)d ["data"];

        _items = new Dictionary<ChampionshipLevel, List<EngineerDataItem>> ();
        for (int i = 0; i < tData.Count; i++) {
			Dictionary<string,object> data = (Dictionary<string,object>)tData [i];
            EngineerDataItem item = new EngineerDataItem (data);
            _AddToData (item);
        }
    }

    /// <summary>
    /// Returns the soft currency cost of the first engineer in the tier whose SkillUnlock equals
    /// skill. The tier must be loaded and a match must exist; with no match, Find returns null and
    /// the property access throws.
    /// </summary>
    public int GetLeadEngineerCostBySkill(ChampionshipLevel tier, SkillType skill)
    {
        var list = _items[tier];
        var engineer = list.Find(e => e.SkillUnlock == skill);
        return engineer.SoftCurrency;
    }

    // GET MASTER ENG
    public int GetMasterEngineerCostBySkill(ChampionshipLevel tier)
    {
        // A master is the record whose SkillUnlock is All, as set by EngineerDataItem when all
        // three flags are 1.
        var list = _items[tier];
        var engineer = list.Find(e => e.SkillUnlock == SkillType.All);
        return engineer.HardCurrency;
    }

    void _AddToData(EngineerDataItem e)
    {
        if (!_items.ContainsKey(e.Tier) || _items[e.Tier].Count == 0)
        {
            _items.Add(e.Tier, new List<EngineerDataItem>());
        }

        _items[e.Tier].Add(e);
    }
}
