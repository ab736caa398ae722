/*
 * Loads garage balancing data from JSON text whose data array holds component rows, and groups the
 * parsed GarageDataItem rows by championship tier. A lookup picks the first row of a tier with the
 * requested component type. Turns and cost are read per level, and skill increases are summed over
 * every level up to the one given. InitData must run before any lookup, since _items is null until
 * then.
 */
using IPMiniJSON;
using PrineFen.Garage;
using PrineFen.Teams;
using System;
using System.Collections.Generic;
using UnityEngine;


public class GarageDataConfigurator : IxvoZo.InstantiatedSingleton<GarageDataConfigurator>
{
    private Dictionary<ChampionshipLevel, List<GarageDataItem>> _items;

    public void InitData(string serializedData)
    {
        Dictionary<string, object> d = (Dictionary<string, object>)Json.Deserialize(serializedData);
        List<object> list = ((List<object>)d["data"]);

        this._items = new Dictionary<ChampionshipLevel, List<GarageDataItem>>();

        for (int i = 0; i < list.Count; i++)
        {
            Dictionary<string, object> dx = (Dictionary<string, object>)list[i];

            GarageDataItem gdi = new GarageDataItem(dx);

            this._AddToData(gdi);
        }
    }

    private void _AddToData(GarageDataItem d)
    {
        // Each tier gets its list on its first row; later rows of that tier append to it.
        if (!this._items.ContainsKey(d.tier) || this._items[d.tier].Count == 0)
        {
            this._items.Add(d.tier, new List<GarageDataItem>());
        }

        this._items[d.tier].Add(d);
    }

    public GarageDataItem GetDataItem(ChampionshipLevel tier, ComponentType type)
    {
        if (this._items.ContainsKey(tier))
        {

            // With several rows of the same tier and type, only the first one parsed is returned.
            GarageDataItem result = this._items[tier].Find(i => i.cType == type);

            return result;

        }

        return null;
    }

    public int GetTurns(ChampionshipLevel tier, ComponentType type, int level)
    {
        GarageDataItem d = this.GetDataItem(tier, type);
        if (d == null)
        {
            return -1;
        }

        // level indexes the parsed per-level array directly, so it is zero-based and must be below
        // the number of values in the row.
        return d.turns[level];
    }

    public int GetCost(ChampionshipLevel tier, ComponentType type, int level)
    {
        GarageDataItem d = this.GetDataItem(tier, type);
        if (d == null)
        {
            return -1;
        }

        return d.cost[level];
    }

    public float GetSkillPercentageIncrease(ChampionshipLevel tier, ComponentType type, int level, CarSkillMap map)
    {
        GarageDataItem d = this.GetDataItem(tier, type);
        if (d == null)
        {
            return -1;
        }

        float percentage = 0;
        // Sums the per-level increases up to and including level. With values 0.1;0.2;0.3, level 1
        // gives 0.1 + 0.2 = 0.3. A level below 0 gives 0 because the loop never runs. A map the
        // row doesn't hold throws from the dictionary indexer.
        for (int i = 0; i <= level; i++)
        {
            percentage += d.carSkills[map][i];
        }

        return percentage;
    }
}

public class GarageDataItem : JsonSerializableModel
{

    public string id;

    public int[] turns;
    public int[] cost;
    public ComponentType cType;
    public ChampionshipLevel tier;

    public Dictionary<CarSkillMap, float[]> carSkills;

    public GarageDataItem()
    {

    }

    public GarageDataItem(Dictionary<string, object> data)
    {
        this.FromDictionary(data);
    }

    public override Dictionary<string, object> ToDictionary()
    {
        throw new NotSupportedException();
    }

    public override void FromDictionary(Dictionary<string, object> data)
    {
        this.id = Convert.ToString(data["id"]);

        // type is parsed as an enum name and tier as a number cast to the enum. turns and cost are
        // semicolon-separated integers, one per level, so "2;3;5" becomes [2, 3, 5].
        this.cType = (ComponentType)Enum.Parse(typeof(ComponentType), Convert.ToString(data["type"]));
        this.tier = (ChampionshipLevel)Convert.ToInt32(data["tier"]);

        string[] turns = Convert.ToString(data["turns"]).Split(';');
        this.turns = new int[turns.Length];

        for (int i = 0; i < turns.Length; i++)
        {
            this.turns[i] = Convert.ToInt32(turns[i]);
        }

        string[] cost = Convert.ToString(data["cost"]).Split(';');
        this.cost = new int[cost.Length];

        for (int i = 0; i < cost.Length; i++)
        {
            this.cost[i] = Convert.ToInt32(cost[i]);
        }

        this.carSkills = new Dictionary<CarSkillMap, float[]>();

        // t1 and t2 each name one skill map, and t1p and t2p hold that map's per-level fractions.
        // The fractions are parsed with IxvoZo.Utils.floatSeparator as format provider. If both
        // keys name the same map, the second Add throws.
        string[] perc = Convert.ToString(data["t1p"]).Split(';');
        float[] p = new float[perc.Length];
        for (int i = 0; i < perc.Length; i++)
        {
            p[i] = Convert.ToSingle(perc[i], IxvoZo.Utils.floatSeparator);
        }

        this.carSkills.Add((CarSkillMap)Enum.Parse(typeof(CarSkillMap), Convert.ToString(data["t1"])), p);

        perc = Convert.ToString(data["t2p"]).Split(';');
        p = new float[perc.Length];
        for (int i = 0; i < perc.Length; i++)
        {
            p[i] = Convert.ToSingle(perc[i], IxvoZo.Utils.floatSeparator);
        }

        this.carSkills.Add((CarSkillMap)Enum.Parse(typeof(CarSkillMap), Convert.ToString(data["t2"])), p);
    }

}
