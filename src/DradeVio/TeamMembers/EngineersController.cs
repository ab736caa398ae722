/*
 * Engineer controller whose hooks only record the engineer through the base class; no season or
 * turn hook changes the engineer. AddSeasonsPassed stores the engineer through the base call and
 * then runs the four season phases yearsPassed times. With a count of zero or less, it only stores
 * the engineer.
 */
using PrineFen.TeamMembers;
using UnityEngine;

namespace DradeVio.TeamMembers
{
	/*
	 * Classe responsável por controlar estruturas de ENGINEERS 
	 */
	public class EngineersController : AbstractTeamMembersController<IEngineer>
    {
		public EngineersController() : base()
		{
		}

        /// <summary>
        /// Routes through base.SeasonStarts, which, like every base hook, only stores the engineer.
        /// </summary>
        public override void SeasonStarting(IEngineer engineer)
		{
            base.SeasonStarts(engineer);
		}

        public override void SeasonStarts(IEngineer engineer)
		{
            base.SeasonStarts(engineer);
		}

        public override void SeasonEnding(IEngineer engineer)
		{
            base.SeasonEnding(engineer);
		}

        public override void SeasonEnds(IEngineer engineer)
		{
            base.SeasonEnds(engineer);
		}

        public override void AddSeasonsPassed(IEngineer engineer, int yearsPassed)
		{
            base.AddSeasonsPassed(engineer, yearsPassed);
			for (var i = 0; i < yearsPassed; i++)
			{
				this.SeasonStarting(engineer);
				this.SeasonStarts(engineer);
				this.SeasonEnding(engineer);
				this.SeasonEnds(engineer);
			}
		}

	    /// <summary>
	    /// Unlike for drivers, a passed turn has no contract effect on engineers.
	    /// </summary>
	    public override void TurnPassed(IEngineer engineer)
	    {
	        this._selectedTeamMember = engineer;
	    }

        public override void AddTurnsPassed(IEngineer engineer, int turnsPassed)
        {
            this._selectedTeamMember = engineer;
            for (var i = 0; i < turnsPassed; i++)
            {
                this.TurnPassed(engineer);
            }
        }

        private IEngineer SelectedEngineer => this._selectedTeamMember;
    }
}
