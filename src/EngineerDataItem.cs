/*
 * Holds one engineer price record read from a JSON dictionary: its id, tier, soft and hard
 * currency costs, and the skill it unlocks. FromDictionary turns three 0/1 flags into a single
 * SkillType. All three flags set gives All. Otherwise the first flag set wins, checked in the
 * order power, chassis, efficiency, and no flag set gives None.
 */
using System;
using System.Collections.Generic;
using PrineFen.Teams;
using PrineFen.TeamMembers;

public class EngineerDataItem : JsonSerializableModel
{
    string _id;
    ChampionshipLevel _tier;
    SkillType _skillUnlock;

    int _sc;
    int _hc;

    public EngineerDataItem()
    {
    }
    public EngineerDataItem(Dictionary<string, object> data)
    {
        FromDictionary(data);
    }

    public string Id { get
        {
            return _id;
        }
    }
    public ChampionshipLevel Tier {  get { return _tier; }}
    public int SoftCurrency { get { return _sc; } }
    public int HardCurrency { get { return _hc; } }

    public SkillType SkillUnlock { get { return _skillUnlock; } }

    public override Dictionary<string, object> ToDictionary()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// All keys read here must be present, or the indexer throws. The tier arrives as an integer
    /// and is cast to the enum.
    /// </summary>
    public override void FromDictionary(Dictionary<string, object> data)
    {
        _id = Convert.ToString(data["_id"]);

        _tier = (ChampionshipLevel)Convert.ToInt32(data["_tier"]);
        _sc = Convert.ToInt32(data["_sc"]);
        _hc = Convert.ToInt32(data["_hc"]);
        
        if (Convert.ToInt32(data["_power"]) == 1 &&
            Convert.ToInt32(data["_chassis"]) == 1 &&
            Convert.ToInt32(data["_efficiency"]) == 1)
        {
            _skillUnlock = SkillType.All;
        }
        else if(Convert.ToInt32(data["_power"]) == 1)
        {
            _skillUnlock = SkillType.Power;
        }
        else if (Convert.ToInt32(data["_chassis"]) == 1)
        {
            _skillUnlock = SkillType.Chassis;
        }
        else if (Convert.ToInt32(data["_efficiency"]) == 1)
        {
            _skillUnlock = SkillType.Efficiency;
        }
        else
        {
            _skillUnlock = SkillType.None;
        }
    }
}
