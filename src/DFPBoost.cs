/*
 * Radio order that derives straight from the base class and only reports a DFP bonus. StartAction
 * and StopAction are empty, so activation changes nothing beyond the base's timer and stock. The
 * bonus fraction is serialized alongside the base fields.
 */
using System.Collections.Generic;
using System;
using PrineFen.Garage;

public class DFPBoost : ARadioOrder
{
	protected float _bonus;

	public DFPBoost()
	{
	}

	public float Bonus
	{
		get { return _bonus; }
	}
	
	public override void StartAction(RadioOrderInput input) { }
	public override void StopAction() { }

	public override ARadioOrder Clone()
	{
		var ro = new DFPBoost();
		// Copying through the dictionary form leaves the clone idle, with a zero timer.
		ro.FromDictionary(this.ToDictionary());
		return ro;
	}

	public override CarSkillMap Skill1Map {
		get {
			return CarSkillMap.DFP;
		}
	}
	
	public override int Skill1Improve {
		get {
			// A Bonus of 0.25 shows as 25. Fractions are truncated, so 0.257 also gives 25.
			return (int)(Bonus * 100);
		}
	}
	
	public override CarSkillMap Skill2Map {
		get {
			return CarSkillMap.NONE;
		}
	}
	
	public override int Skill2Improve {
		get {
			return 0;
		}
	}

	public override IList<ROEffectData> GetEffectsInfos() {
		var effects = new List<ROEffectData>();
		effects.Add(new ROEffectData(string.Format("+{0}%", Skill1Improve), AppConfiguration.instance.GetCarSkillIcon(Skill1Map)));
		return effects;
	}


	public override void FromDictionary(Dictionary<string,object> data)
	{
		base.FromDictionary(data);
		if (data!=null)
		{			
			if(data.ContainsKey("_bonus")) {
				this._bonus = Convert.ToSingle(data["_bonus"]);
			}
		}
	}
	
	public override Dictionary<string,object> ToDictionary()
	{
		Dictionary<string,object> dict = base.ToDictionary();
		
		dict.Add("_bonus", _bonus);
		
		return dict;
	}

}
