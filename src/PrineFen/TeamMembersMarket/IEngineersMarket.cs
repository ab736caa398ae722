using PrineFen.TeamMembers;

using IxvoZo.Serialize;

namespace PrineFen.TeamMembersMarket
{
	/// <summary>
	/// The model holding every engineer on the market.
	/// </summary>
	public interface IEngineersMarket : ISerializable, ITeamMembersMarket<IEngineer>
	{
	}
}
