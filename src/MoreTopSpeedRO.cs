/*
 * Car order that raises top speed by the full bonus fraction and minimum speed by half of it,
 * listing two effects to match. The constructor's values are defaults that FromDictionary
 * replaces.
 */
using System.Collections.Generic;
using PrineFen.Garage;

public class MoreTopSpeedRO : ACarRadioOrder {
	
	public MoreTopSpeedRO()
	{
		_name = "Kers";
		_category = "Power";
		_description = "increased top speed by " + (Bonus * 100) + "%";
		_id = "TS1";
		_duration = 5;
		_price = 100;
		_quantity = 5;
		_tierUnlock = 1;
		_dfp = 2;
	}
	
	public override void StopAction()
	{
	}

	public override ARadioOrder Clone()
	{
		var ro = new MoreTopSpeedRO();
		ro.FromDictionary(this.ToDictionary());
		return ro;
	}

	public override CarSkillMap Skill1Map {
		get {
			return CarSkillMap.TOP;
		}
	}
	
	public override int Skill1Improve {
		get {
			return (int)(Bonus * 100);
		}
	}
	
	public override CarSkillMap Skill2Map {
		get {
			return CarSkillMap.GRP;
		}
	}
	
	public override int Skill2Improve {
		get {
			// Gives half the bonus as a percentage. Bonus 0.2 gives 20 for Skill1Improve and 10
			// here.
			return (int)((Bonus * 0.5) * 100);
		}
	}

	public override IList<ROEffectData> GetEffectsInfos() {
		var effects = new List<ROEffectData>();
		effects.Add(new ROEffectData(string.Format("+{0}%", Skill1Improve), AppConfiguration.instance.GetCarSkillIcon(Skill1Map)));
		effects.Add(new ROEffectData(string.Format("+{0}%", Skill2Improve), AppConfiguration.instance.GetCarSkillIcon(Skill2Map)));
		return effects;
	}
	
	public override void StartAction(RadioOrderInputCar input)
	{
		if(IsInAction)
		{
			input.car.maxSpeed += input.car.maxSpeed * Bonus;
			// With Bonus 0.2, maxSpeed 200 becomes 240 and minSpeed 80 becomes 88.
			input.car.minSpeed += input.car.minSpeed * (Bonus * 0.5f);
		}
	}
}
