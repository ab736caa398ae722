/*
 * Skill ranges Range1 to Range3, with None listed last.
 */
namespace PrineFen.TeamMembers
{	
	public enum SkillRange
	{
		Range1,
		Range2,
		Range3,
		None
	}
}
