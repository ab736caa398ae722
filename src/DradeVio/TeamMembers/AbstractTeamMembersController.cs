/*
 * Base for the member controllers: every season and turn hook here only stores the given member in
 * _selectedTeamMember, so subclasses can override any hook and read the field afterwards. At this
 * level, AddSeasonsPassed and AddTurnsPassed run no loop and ignore their count.
 */
using DradeVio.Interfaces;
using PrineFen.TeamMembersMarket;
using PrineFen.TeamMembers;
using PrineFen.Teams;

namespace DradeVio.TeamMembers
{
	public abstract class AbstractTeamMembersController<ITeamMember>
        : ITeamMembersController<ITeamMember>, ISeasonableController<ITeamMember>, ITurnableController<ITeamMember>
	{
        /// <summary>
        /// Holds the last member passed to any hook. The subclass overrides share it.
        /// </summary>
        protected ITeamMember _selectedTeamMember;

        protected AbstractTeamMembersController()
		{
		}

        public virtual void SeasonStarting(ITeamMember member)
		{
            this._selectedTeamMember = member;
		}

        public virtual void SeasonStarts(ITeamMember member)
		{
            this._selectedTeamMember = member;
		}

        public virtual void SeasonEnding(ITeamMember member)
		{
            this._selectedTeamMember = member;
		}

        public virtual void SeasonEnds(ITeamMember member)
		{
            this._selectedTeamMember = member;
		}

        public virtual void AddSeasonsPassed(ITeamMember member, int yearsPassed)
		{
            this._selectedTeamMember = member;
		}

	    public virtual void TurnPassed(ITeamMember member)
	    {
            this._selectedTeamMember = member;
	    }

	    public virtual void AddTurnsPassed(ITeamMember member, int turnsPassed)
	    {
            this._selectedTeamMember = member;
	    }
    }
}
