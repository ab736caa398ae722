/*
 * Skill kinds; None and All follow the seven named skills.
 */
namespace PrineFen.TeamMembers
{
	public enum SkillType
	{
		Technique, Stamina, Attack, Defense, Power, Chassis, Efficiency, None, All
	}
}
