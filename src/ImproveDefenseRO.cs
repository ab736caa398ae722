/*
 * Driver order that adds points to the driver's Defense skill in proportion to its bonus fraction,
 * shown under the DEF icon. Its values come from the base defaults or FromDictionary.
 */
using System.Collections.Generic;
using PrineFen.Garage;
using PrineFen.TeamMembers;

public class ImproveDefenseRO : ADriverRadioOrder {
	
	public ImproveDefenseRO()
	{
	}
	
	public override void StopAction()
	{
	}
	
	public override ARadioOrder Clone()
	{
		var ro = new ImproveDefenseRO();
		ro.FromDictionary(this.ToDictionary());
		return ro;
	}
	
	public override CarSkillMap Skill1Map {
		get {
			return CarSkillMap.DEF;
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
			TeamMemberSkill skillreference = input.driver.GetSkill(SkillType.Defense);
			// The cast truncates to whole levels first. SkillLevel 4 with Bonus 0.3 gives 1.2, so
			// one level's worth of points, while SkillLevel 3 gives 0.9 and adds 0.
			int points = (int)(skillreference.SkillLevel * Bonus) * skillreference.PointsPerLevel;
			skillreference.AddPoints(points);
		}
	}
}
