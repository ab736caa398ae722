/*
 * Car order listed under the braking skill. Its effect lowers the car's visibility by the bonus
 * fraction while active. The constructor's names, prices and stock are defaults that
 * FromDictionary replaces.
 */
using System.Collections.Generic;
using PrineFen.Garage;

public class LateBrakingCornersRO : ACarRadioOrder {
	
	public LateBrakingCornersRO()
	{
		_name = "Braking Bad";
		_category = "Power";
		_description = "Late braking on bends";
		_id = "BB1";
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
		var ro = new LateBrakingCornersRO();
		ro.FromDictionary(this.ToDictionary());
		return ro;
	}

	public override CarSkillMap Skill1Map {
		get {
			return CarSkillMap.BRK;
		}
	}
	
	public override int Skill1Improve {
		get {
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
	
	public override void StartAction (RadioOrderInputCar input)
	{
		if(IsInAction)
		{
			// Works on the current value. Bonus 0.2 turns visibility 80 into 64, and a second call
			// turns it into 51.2.
			input.car.visibility -= input.car.visibility * Bonus;
		}
	}
}
