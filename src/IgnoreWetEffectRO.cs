/*
 * Car order that sets the car's fitted tyres to ignore the wet effect while active. Its
 * constructor leaves the identity and text empty, with one unit in stock, for FromDictionary to
 * fill.
 */
using System.Collections.Generic;
using PrineFen.Garage;

public class IgnoreWetEffectRO : ACarRadioOrder {
	
	public IgnoreWetEffectRO()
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
		var ro = new IgnoreWetEffectRO();
		ro.FromDictionary(this.ToDictionary());
		return ro;
	}

	public override CarSkillMap Skill1Map {
		get {
			return CarSkillMap.NOWET;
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
		var effects = new List<ROEffectData>();
		// The effect is a flag rather than a percentage, so the text comes from a localized key
		// and Skill1Improve stays 0.
		effects.Add(new ROEffectData(Translate.l("RO.NoWet.Effect"), AppConfiguration.instance.GetCarSkillIcon(Skill1Map)));
		return effects;
	}
	
	public override void StartAction(RadioOrderInputCar input)
	{
		if(IsInAction)
		{
			input.car.SettedTyres.IgnoreWetEffect = true;
		}
	}
}
