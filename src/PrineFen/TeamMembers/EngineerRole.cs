/*
 * Engineer roles Lead and Master, fixed at values 0 and 1.
 */
namespace PrineFen.TeamMembers
{
	public enum EngineerRole
	{
		Lead = 0,
		Master = 1
	}
}
