/*
 * Driver order that adds points to the driver's Attack skill, scaled by the bonus fraction. The
 * empty constructor keeps the base defaults until FromDictionary fills them.
 */
using System.Collections.Generic;
using PrineFen.Garage;
using PrineFen.TeamMembers;

public class ImproveAttackRO : ADriverRadioOrder {
	
	public ImproveAttackRO()
	{

	}
	
	public override void StopAction()
	{
	}

	public override ARadioOrder Clone()
	{
		var ro = new ImproveAttackRO();
		ro.FromDictionary(this.ToDictionary());
		return ro;
	}

	public override CarSkillMap Skill1Map {
		get {
			return CarSkillMap.ATT;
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
	
	public override void StartAction(RadioOrderInputDriver input)
	{
		if(IsInAction)
		{
			TeamMemberSkill skillreference = input.driver.GetSkill(SkillType.Attack);
			// Levels are truncated before they are turned into points. SkillLevel 7 with Bonus 0.2
			// gives 1.4, so 1 level times PointsPerLevel; a result below one level adds nothing.
			int points = (int)(skillreference.SkillLevel * Bonus) * skillreference.PointsPerLevel;
			skillreference.AddPoints(points);
		}
	}
}
