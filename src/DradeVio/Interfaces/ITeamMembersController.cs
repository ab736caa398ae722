/*
 * Joins the seasonable and turnable controller contracts for one member type.
 */
namespace DradeVio.Interfaces
{
    public interface ITeamMembersController<ITeamMember> :
        ISeasonableController<ITeamMember>,
        ITurnableController<ITeamMember>
    {
    }
}
