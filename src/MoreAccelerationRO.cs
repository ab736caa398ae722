/*
 * Car order that raises the car's acceleration by the bonus fraction while active and lists one
 * ACC effect. The constructor's values are defaults that FromDictionary replaces.
 */
using System.Collections.Generic;
using PrineFen.Garage;

public class MoreAccelerationRO : ACarRadioOrder {
	
	public MoreAccelerationRO()
	{
		_name = "Teslatastic";
		_category = "Aereo";
		// _bonus is 0 here, so the built text says 0% until FromDictionary loads a stored
		// description.
		_description = "increased acceleration by " + (Bonus * 100) + "%";
		_id = "TT1";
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
		var ro = new MoreAccelerationRO();
		ro.FromDictionary(this.ToDictionary());
		return ro;
	}

	public override CarSkillMap Skill1Map {
		get {
			return CarSkillMap.ACC;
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
			// Bonus 0.15 turns acc 10 into 11.5.
			input.car.acc += input.car.acc * Bonus;
		}
	}
}
