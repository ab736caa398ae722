using System;
using System.Collections.Generic;
using IxvoZo;
using IxvoZo.Serialize;
using PrineFen;
using PrineFen.Teams;
using PrineFen.TeamMembers;

/// <summary>
/// Driver data item.
/// </summary>
public class DriverDataItem : JsonSerializableModel
{		
	/// <summary>
	/// Static template for a driver, built from configuration data and reached through Driver.Item.
	/// </summary>
	private string _id;
	private ChampionshipLevel _tier;
	private int _rarity;
	private TeamMemberSkill _techniqueSkill;
	private TeamMemberSkill _staminaSkill;
	private TeamMemberSkill _attackSkill;
	private TeamMemberSkill _defenseSkill;
	private int _sc;
	private int _hc;
	private int _salaryBase;

    /// <summary>
    /// Initializes a new instance of the <see cref="DriverDataItem"/> class.
    /// </summary>
	public DriverDataItem(){}

    /// <summary>
    /// Initializes a new instance of the <see cref="DriverDataItem"/> class.
    /// </summary>
    /// <param name="data">Data.</param> 
	public DriverDataItem (Dictionary<String, System.Object> data){
		this.FromDictionary(data);
	}

    /// <summary>
    /// Gets the identifier.
    /// </summary>
    /// <value>The identifier.</value>
	public string Id {
		get { return _id; }
	}

    /// <summary>
    /// Gets the tier.
    /// </summary>
    /// <value>The tier.</value>
	public ChampionshipLevel Tier {
		get { return _tier; }
	}

    /// <summary>
    /// Gets the rarity.
    /// </summary>
    /// <value>The rarity.</value>
	public int Rarity {
		get { return _rarity; }
	}

    /// <summary>
    /// Gets the technique skill.
    /// </summary>
    /// <value>The technique skill.</value>
	public TeamMemberSkill TechniqueSkill {
		get { return _techniqueSkill; }
	}

    /// <summary>
    /// Gets the stamina skill.
    /// </summary>
    /// <value>The stamina skill.</value>
	public TeamMemberSkill StaminaSkill {
		get { return _staminaSkill; }
	}

    /// <summary>
    /// Gets the attack skill.
    /// </summary>
    /// <value>The attack skill.</value>
	public TeamMemberSkill AttackSkill {
		get { return _attackSkill; }
	}

    /// <summary>
    /// Gets the defense skill.
    /// </summary>
    /// <value>The defense skill.</value>
	public TeamMemberSkill DefenseSkill {
		get { return _defenseSkill; }
	}

    /// <summary>
    /// Gets the soft currency.
    /// </summary>
    /// <value>The soft currency.</value>
	public int SoftCurrency
	{
		get { return _sc; }
	}

    /// <summary>
    /// Gets the hard currency.
    /// </summary>
    /// <value>The hard currency.</value>
	public int HardCurrency
	{
		get { return _hc; }
	}

    /// <summary>
    /// Gets the salary base.
    /// </summary>
    /// <value>The salary base.</value>
	public int SalaryBase
	{
		get { return _salaryBase; }
	}


	#region IJsonSerializable implementation
    /// <summary>
    /// The keys FromDictionary reads, so the two round-trip.
    /// </summary>
	public override Dictionary<string, System.Object> ToDictionary ()
	{
		Dictionary<string, System.Object> data = new Dictionary<string, System.Object>();
		data["_id"] = _id;
		data["_tier"] = (int)_tier;
		data["_rarity"] = _rarity;
		data["_sc"] = _sc;
		data["_hc"] = _hc;
		data["_salary"] = _salaryBase;
		data["_technique"] = _techniqueSkill.SkillLevel;
		data["_techniqueMax"] = _techniqueSkill.MaxSkillLevel;
		data["_stamina"] = _staminaSkill.SkillLevel;
		data["_staminaMax"] = _staminaSkill.MaxSkillLevel;
		data["_attack"] = _attackSkill.SkillLevel;
		data["_attackMax"] = _attackSkill.MaxSkillLevel;
		data["_defense"] = _defenseSkill.SkillLevel;
		data["_defenseMax"] = _defenseSkill.MaxSkillLevel;
		return data;
	}

    /// <summary>
    /// Froms the dictionary.
    /// </summary>
    /// <param name="data">Data.</param>
	public override void FromDictionary (Dictionary<string, System.Object> data)
	{			
        // Every key is required; a missing one throws. Convert accepts long, double or numeric
        // strings, and doubles are rounded to the nearest integer.
        _id = Convert.ToString(data["_id"]);
        // The number is cast to ChampionshipLevel without a range check.
        _tier = (ChampionshipLevel)Convert.ToInt32(data["_tier"]);
        // _rarity must be set before the skills below, because _GetPointsPerLevel reads it; left
        // at 0 it falls back to the rookie rate.
        _rarity = Convert.ToInt32(data["_rarity"]);
		_sc = Convert.ToInt32 (data ["_sc"]);
		_hc = Convert.ToInt32 (data ["_hc"]);
		_salaryBase = Convert.ToInt32 (data ["_salary"]);
        _techniqueSkill = new TeamMemberSkill(SkillType.Technique, _GetPointsPerLevel(), 0, Convert.ToInt32(data["_technique"]), 0, Convert.ToInt32(data["_techniqueMax"]), 0);
        _staminaSkill = new TeamMemberSkill(SkillType.Stamina, _GetPointsPerLevel(), 0, Convert.ToInt32(data["_stamina"]), 0, Convert.ToInt32(data["_staminaMax"]), 0);
        _attackSkill = new TeamMemberSkill(SkillType.Attack, _GetPointsPerLevel(), 0, Convert.ToInt32(data["_attack"]), 0, Convert.ToInt32(data["_attackMax"]), 0);
        _defenseSkill = new TeamMemberSkill(SkillType.Defense, _GetPointsPerLevel(), 0, Convert.ToInt32(data["_defense"]), 0, Convert.ToInt32(data["_defenseMax"]), 0);
	}
	#endregion

    /// <summary>
    /// Gets the points per level.
    /// </summary>
    /// <returns>The points per level.</returns>
    int _GetPointsPerLevel()
    {
        // Rarity 1 and any unlisted value use the rookie rate, 2 the pro rate and 3 the legend
        // rate.
        switch(_rarity)
        {
            default:
            case 1:
                return IxvoZo.InstantiatedSingleton<TeamMemberToolbox>.Instance.RookiePointsPerLevel;
            case 2:
                return IxvoZo.InstantiatedSingleton<TeamMemberToolbox>.Instance.ProPointsPerLevel;
            case 3:
                return IxvoZo.InstantiatedSingleton<TeamMemberToolbox>.Instance.LegendPointsPerLevel;
        }
    }
}
