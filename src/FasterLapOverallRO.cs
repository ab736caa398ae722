/*
 * Car order that raises top speed and acceleration by the bonus fraction and lowers visibility by
 * the same fraction. The constructor's values are defaults that FromDictionary overwrites,
 * including the description.
 */
using System.Collections.Generic;
using PrineFen.Garage;

public class FasterLapOverallRO : ACarRadioOrder {
	
	public FasterLapOverallRO()
	{
		_name = "Hammertime";
		_category = "Power";
		// Bonus is still 0 during construction, so this text reads 0%.
		_description = "Faster lap overall (increased overall stats) by " + (Bonus * 100) + "%";
		_id = "FA1";
		_duration = 10;
		_price = 100;
		_quantity = 5;
		_tierUnlock = 1;
		_dfp = 6;
	}

	public override ARadioOrder Clone()
	{
		var ro = new FasterLapOverallRO();
		ro.FromDictionary(this.ToDictionary());
		return ro;
	}

	public override void StartAction (RadioOrderInputCar input)
	{
		if(IsInAction)
		{
			// Scales the car's current values. With Bonus 0.1, maxSpeed 200 becomes 220 and
			// visibility 50 becomes 45, and each further call scales the result again.
			input.car.maxSpeed += input.car.maxSpeed * Bonus;
			input.car.acc += input.car.acc * Bonus;
			input.car.visibility -= input.car.visibility * Bonus;
		}
	}
	
	public override void StopAction()
	{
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
			return CarSkillMap.ACC;
		}
	}
	
	public override int Skill2Improve {
		get {
			return (int)(Bonus * 100);
		}
	}
	
	public override IList<ROEffectData> GetEffectsInfos() {
		var effects = new List<ROEffectData>();
		effects.Add(new ROEffectData(string.Format("+{0}%", Skill1Improve), AppConfiguration.instance.GetCarSkillIcon(Skill1Map)));
		effects.Add(new ROEffectData(string.Format("+{0}%", Skill2Improve), AppConfiguration.instance.GetCarSkillIcon(Skill2Map)));
		return effects;
	}
	
}
