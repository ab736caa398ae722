/*
 * Car order that raises the car's minimum speed by the bonus fraction, presented under the GRP
 * skill icon. Because its constructor is empty, all identity and shop data come from the base
 * defaults or FromDictionary.
 */
using System.Collections.Generic;
using PrineFen.Garage;

public class MoreCornersSpeedRO : ACarRadioOrder {
	
	public MoreCornersSpeedRO()
	{
	}
	
	public override void StopAction()
	{
	}

	public override ARadioOrder Clone()
	{
		var ro = new MoreCornersSpeedRO();
		ro.FromDictionary(this.ToDictionary());
		return ro;
	}

	public override CarSkillMap Skill1Map {
		get {
			return CarSkillMap.GRP;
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
	
	public override void StartAction(RadioOrderInputCar input)
	{
		if(IsInAction)
		{
			// Bonus 0.1 turns minSpeed 60 into 66.
			input.car.minSpeed += input.car.minSpeed * Bonus;
		}
	}
}
