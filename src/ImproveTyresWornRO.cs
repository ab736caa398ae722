/*
 * Car order that sets the fitted tyres' wear-per-unit modifier to the negated bonus while active.
 * Its constructor starts with zero stock, so the order is not available until FromDictionary or
 * AddQuantity supplies units.
 */
using System.Collections.Generic;
using PrineFen.Garage;

public class ImproveTyresWornRO : ACarRadioOrder {
	
	public ImproveTyresWornRO()
	{
		_name = string.Empty;
		_category = string.Empty;
		_description = string.Empty;
		_id = string.Empty;
		_duration = 0;
		_price = 0;
		_quantity = 0;
		_tierUnlock = 1;
		_dfp = 1;
	}
	
	public override void StopAction()
	{
	}

	public override ARadioOrder Clone()
	{
		var ro = new ImproveTyresWornRO();
		ro.FromDictionary(this.ToDictionary());
		return ro;
	}

	public override CarSkillMap Skill1Map {
		get {
			return CarSkillMap.TIW;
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
		effects.Add(new ROEffectData(string.Format("+{0}%", Skill1Improve), AppConfiguration.instance.GetCarSkillIcon(Skill1Map )));
		return effects;
	}
	
	public override void StartAction(RadioOrderInputCar input)
	{
		if(IsInAction)
		{
			// This is an assignment, not an accumulation, so repeated calls keep the value at
			// -Bonus; for example, Bonus 0.3 gives -0.3.
			input.car.SettedTyres.WornPerUnitModifier = -Bonus;
		}
	}
}
