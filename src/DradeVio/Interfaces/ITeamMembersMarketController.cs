/*
 * Controller contract for a team-member market, where offers are made, evaluated, possibly sped
 * up, countersigned, and members are picked up or added. It also inherits season, turn and
 * turn-registration hooks, so one implementation handles negotiation, season progress and turn
 * progress for the markets registered with it.
 */
using System.Collections.Generic;
using PrineFen;
using PrineFen.TeamMembers;
using PrineFen.TeamMembersMarket;
using PrineFen.Teams;

namespace DradeVio.Interfaces
{
    /// <summary>
    /// ITeamMembersMarket and ITeamMember are generic type parameters here, and they hide the
    /// imported interfaces of the same names, so the implementation chooses the concrete types.
    /// </summary>
    public interface ITeamMembersMarketController<ITeamMembersMarket, ITeamMember> : 
        ISeasonableController<ITeamMembersMarket>, 
        ITurnableController<ITeamMembersMarket>,
        ITurnRegisterableController<ITeamMembersMarket>
    {
        OfferResponse MakeOffer(ITeamMembersMarket market, ITeamMember teamMember, ITeam team, int offer, int length);
        OfferResponse EvaluateOffer(ITeamMembersMarket market, ITeamMember teamMember, ITeam team);
        bool CountersignContract(ITeamMembersMarket market, ITeamMember teamMember, ITeam team);
        bool SpeedUpEvaluation(ITeamMembersMarket market, ITeamMember driver, ITeam team, bool acceptAutomatically = false);
        ITeamMember PickUpTeamMember(ITeamMembersMarket market, ITeamMember teamMember);
        void AddTeamMembers(ITeamMembersMarket market, List<ITeamMember> newMembers);
        List<ITeamMember> GetMembersWithContractStatus(ITeamMembersMarket market, ContractStatus status);
    }
}
