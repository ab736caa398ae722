/*
 * Driver roles with explicit values 0 to 4, from First to NotInTeam.
 */
namespace PrineFen.TeamMembers
{
	public enum DriverRole
	{
		First = 0,
		Second = 1,
		Reserve = 2,
		Retired = 3,
		NotInTeam = 4
	}
}
