/*
 * Driver controller built on the shared base. Every hook records the driver in
 * _selectedTeamMember, but only two hooks change the driver itself: ending a season ages the
 * driver, and a passed turn shortens the evaluation period while the contract is under evaluation.
 * The bulk methods replay the single-step hooks a given number of times.
 */
using PrineFen.TeamMembers;
using PrineFen.TeamMembersMarket;
using UnityEngine;

namespace DradeVio.TeamMembers
{
    /*
	 * Classe responsável por controlar estruturas de DRIVERS 
	 */
	public class DriversController : AbstractTeamMembersController<IDriver>
    {
		public DriversController() : base()
        {
        }

        public override void SeasonStarting(IDriver driver)
		{
            this._selectedTeamMember = driver;
		}

        public override void SeasonStarts(IDriver driver)
		{
            this._selectedTeamMember = driver;
		}

        public override void SeasonEnding(IDriver driver)
		{
            this._selectedTeamMember = driver;
		}

        public override void SeasonEnds(IDriver driver)
		{
            this._selectedTeamMember = driver;
            // This is the only season phase that changes the driver. For example,
            // AddSeasonsPassed(d, 3) calls GetOlder three times.
            this.SelectedDriver.GetOlder();
		}

        public override void AddSeasonsPassed(IDriver driver, int seasonPassed)
		{
            this._selectedTeamMember = driver;
			for (var i = 0; i < seasonPassed; i++)
			{
				this.SeasonStarting(driver);
				this.SeasonStarts(driver);
				this.SeasonEnding(driver);
				this.SeasonEnds(driver);
			}
		}

        public override void TurnPassed(IDriver driver)
        {
            this._selectedTeamMember = driver;

            // On a turn, contracts in any other status leave the driver untouched.
            if(this.SelectedDriver.ContractStatus == ContractStatus.InEvaluation)
                this.SelectedDriver.DecreaseContractEvaluationTime(false);
        }

        public override void AddTurnsPassed(IDriver driver, int turnsPassed)
        {
            this._selectedTeamMember = driver;
            for (var i = 0; i < turnsPassed; i++)
            {
                this.TurnPassed(driver);
            }
        }

        private IDriver SelectedDriver => this._selectedTeamMember;
    }
}
