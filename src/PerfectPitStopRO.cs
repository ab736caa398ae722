/*
 * Car order that halves the car's pit time while active. It reports no skill changes and no effect
 * list.
 */
using System.Collections.Generic;
using PrineFen.Garage;

public class PerfectPitStopRO : ACarRadioOrder {
	
	public PerfectPitStopRO()
	{
		_name = string.Empty;
		_category = string.Empty;
		_description = string.Empty;
		_id = string.Empty;
		_duration = 0;
		_price = 0;
		_quantity = 1;
		_tierUnlock = 1;
		_dfp = 1;
	}
	
	public override void StopAction()
	{
	}

	public override ARadioOrder Clone()
	{
		var ro = new PerfectPitStopRO();
		ro.FromDictionary(this.ToDictionary());
		return ro;
	}

	public override CarSkillMap Skill1Map {
		get {
			return CarSkillMap.NONE;
		}
	}
	
	public override int Skill1Improve {
		get {
			return 0;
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
		// Returns null rather than an empty list, so callers must check for null before iterating.
		return null;
	}
	
	public override void StartAction(RadioOrderInputCar input)
	{
		if(IsInAction)
		{
			// Each call halves the current value, so 20 becomes 10 and then 5.
			input.car.pitTime *= 0.5f;
		}
	}
}
