/*
 * Runs the driver transfer market: a user offer puts a driver into evaluation, and each passing
 * turn counts that evaluation down until EvaluateOffer accepts or rejects it. An accepted driver
 * then waits for the user to countersign or reject before the countersign time runs out. The
 * per-turn countdown runs only for markets registered through AddTurnableElement, driven by the
 * TurnController change-turn event hooked in InitializeTurnable. Season hooks forward each market
 * driver to a DriversController and drop retirable drivers at season end. Most mutating methods
 * persist both the user state and the market state before returning.
 */
using DradeVio.Teams;
using DradeVio.TeamMembers;
using DradeVio.Finance;
using DradeVio.Interfaces;
using PrineFen.TeamMembers;
using PrineFen.TeamMembersMarket;
using PrineFen.Teams;
using IxvoZo;
using Persistance;
using UnityEngine;

namespace DradeVio.TeamMembersMarket
{
    public class DriversMarketController : InstantiatedSingleton<DriversMarketController>, ITeamMembersMarketController<IDriversMarket, IDriver>, ISeasonableController<IDriversMarket>, ITurnableController<IDriversMarket>, ITurnRegisterableController<IDriversMarket>
    {
        /// <summary>
        /// Receives the per-driver season calls that the Season* methods forward for every driver
        /// still in the market.
        /// </summary>
        DriversController _dController = new DriversController();
        /// <summary>
        /// Turn number last handled by OnChangeTurn, so a repeated event for the same turn does not
        /// run TurnPassed twice.
        /// </summary>
        private int _lastTurn;
        /// <summary>
        /// Markets that OnChangeTurn advances on every new turn; AddTurnableElement keeps it free
        /// of duplicates.
        /// </summary>
        System.Collections.Generic.List<IDriversMarket> _registeredTurnableMarkets = new System.Collections.Generic.List<IDriversMarket>();

        public DriversMarketController() { }

        public void SaveMarketState()
        {
            MarketState.Instance.Save();
        }
        /// <summary>
        /// The method that makes the offer to a driver. The offer is left pending until the driver
        /// has evaluated it (see <c>EvaluateOffer</c>).
        /// </summary>
        /// <param name="market">The market where the driver is considered.</param>
        /// <param name="driver">The driver the user is trying to recruit.</param>
        /// <param name="team">The team of the user.</param>
        /// <param name="offer">The wage proposed to the driver.</param>
        /// <param name="length">The length in seasons of the proposed contract.</param>
        /// <returns>An <c>OfferResponse</c> object that describes the decision of the driver for the given offer.</returns>
        public OfferResponse MakeOffer(IDriversMarket market, IDriver driver, ITeam team, int offer, int length)
        {
            // A driver qualifies if it is either on the market or already one of the team's active
            // drivers, the latter being a contract renewal.
            if (!market.AvailableMembers.Contains(driver)
                && !team.ActiveDrivers.Contains(driver))
            {
                return OfferResponse.MemberNotInList;
            }

            // The proposed wage and length are only stored here; they become the real salary and
            // length only in CountersignContract.
            driver.ContractOffer = offer;
            driver.ContractLengthOffer = length;
            // Put the driver in offer evaluation mode.
            driver.ContractStatus = ContractStatus.InEvaluation;

            UserState.Instance.Save();
            SaveMarketState();
            return OfferResponse.Pending;
        }
        /// <summary>
        /// Decides a pending offer, normally called from TurnPassed once the evaluation time
        /// reaches zero. Acceptance moves the driver to SignedContract, which then waits for
        /// CountersignContract or RejectContract.
        /// </summary>
        public OfferResponse EvaluateOffer(IDriversMarket market, IDriver driver, ITeam team)
        {
            int lastWageOffered = driver.ContractOffer;
            if (!market.AvailableMembers.Contains(driver)
                && !team.ActiveDrivers.Contains(driver))
            {
                return OfferResponse.MemberNotInList;
            }
            else if (driver.ContractStatus == ContractStatus.InEvaluation 
                    && driver.RemainingContractEvaluationTime == 0
                    && TeamMemberToolbox.Instance.IsOfferAcceptable(driver, lastWageOffered))
            {
                // Reached only when the driver is InEvaluation, its evaluation time is exactly
                // zero and the toolbox accepts the stored wage; the rejected-offer counter is
                // reset.
                driver.ContractStatus = ContractStatus.SignedContract;
                driver.ResetNumRejectedContracts();
                UserState.Instance.Save();

                return OfferResponse.Accepted;
            }
            else
            {
                // Every other case is a rejection, including a call made before the evaluation
                // time has run out or on a driver that is not InEvaluation, and each one raises
                // the rejected-offer counter.
                driver.ContractStatus = ContractStatus.RejectedContract;
                driver.IncreaseRejectedContracts();
                UserState.Instance.Save();
                SaveMarketState();
                return OfferResponse.Rejected;
            }
        }
        /// <summary>
        /// Returns false without changes for a driver in neither the market nor the team. Otherwise
        /// it shortens the evaluation with the flag set to true, whereas the per-turn call in
        /// TurnPassed passes false.
        /// </summary>
        public bool SpeedUpEvaluation(IDriversMarket market, IDriver driver, ITeam team, bool acceptAutomatically = false)
        {
            if (!market.AvailableMembers.Contains(driver)
                && !team.ActiveDrivers.Contains(driver))
            {
                return false;
            }
            driver.DecreaseContractEvaluationTime(true);

            // Skips EvaluateOffer entirely: the driver goes straight to waiting for the
            // countersign, and no wage check or rejection counter is involved.
            if (acceptAutomatically)
            {
                driver.ContractStatus = ContractStatus.SignedContract;
            }

            UserState.Instance.Save();
            SaveMarketState();
            return true;
        }
        /// <summary>
        /// Turns a signed offer into an owned contract. A team driver gets a renewal, and a market
        /// driver is hired, charged for and removed from the market. It also drops the queued
        /// response action for that driver.
        /// </summary>
        public bool CountersignContract(IDriversMarket market, IDriver driver, ITeam team)
        {
            if (!market.AvailableMembers.Contains(driver)
                && !team.ActiveDrivers.Contains(driver))
            {
                return false;
            }
            var teamCtrl = TeamsController.Instance;

            if (team.ActiveDrivers.Contains(driver))
            {
                // The driver is already in the team and the user has signed
                // its new contract.
                driver.ContractStatus = ContractStatus.OwnedByUser;
                // A renewal extends the remaining length, e.g. 2 seasons left plus 3 offered gives
                // 5, while a new hire below replaces it outright.
                driver.ContractLength += driver.ContractLengthOffer;
                driver.CurrentSalary = driver.ContractOffer;
                driver.ContractOffer = 0;
                driver.ContractLengthOffer = 0;

                // Queue names follow the same pattern as the key used in TurnPassed, with a Team
                // or Market part depending on where the driver came from.
                TurnController.Instance.RemoveTurnActionQueue("DriverResponseActionTeam_" + driver.Id);
                UserState.Instance.Save();
                return true;
            }

            // The driver was not in the team and the user has signed the offer
            // to make it part of the team. We have to add it and take it 
            // out of the market.
            if (teamCtrl.AddDriver(team, driver))
            {
                // Reached only if TeamsController accepted the driver; when it refuses, nothing is
                // changed or saved and false is returned.
                driver.ContractStatus = ContractStatus.OwnedByUser;
                driver.ContractLength = driver.ContractLengthOffer;
                driver.CurrentSalary = driver.ContractOffer;
                driver.ContractOffer = 0;
                driver.ContractLengthOffer = 0;
                // Removes the driver from the market, so later membership checks pass only through
                // team.ActiveDrivers.
                PickUpTeamMember(market, driver);

                // The recruitment fee is the driver's base value, e.g. a base value of 500 lowers
                // soft currency by 500 and records a market-out movement of 500.
                UserState.Instance.AddSoftCurrency(-1 * driver.BaseValue); // Charge the recruitment to the user.
                FinanceController.Instance.AddCashMovement(CashMovementAction.MarketOut(driver.BaseValue));

                TurnController.Instance.RemoveTurnActionQueue("DriverResponseActionMarket_" + driver.Id);
                UserState.Instance.Save();
                SaveMarketState();
                return true;
            }

            return false;
        }
        /// <summary>
        /// Declines a signed offer. A team driver goes back to OwnedByUser, a market driver back to
        /// Contractable, and the matching queued response action is removed. The stored offer
        /// values are left in place.
        /// </summary>
        public bool RejectContract(IDriversMarket market, IDriver driver, ITeam team)
        {
            if (!market.AvailableMembers.Contains(driver) 
                && !team.ActiveDrivers.Contains(driver))
            {
                return false;
            }

            // Either this offer was for a driver that was already in the team or 
            // the driver was in the market.
            if (team.ActiveDrivers.Contains(driver))
            {
                driver.ContractStatus = ContractStatus.OwnedByUser;
                TurnController.Instance.RemoveTurnActionQueue("DriverResponseActionTeam_" + driver.Id);
            }
            else
            {
                driver.ContractStatus = ContractStatus.Contractable;
                TurnController.Instance.RemoveTurnActionQueue("DriverResponseActionMarket_" + driver.Id);
            }

            UserState.Instance.Save();
            SaveMarketState();
            return true;
        }
        /// <summary>
        /// Does no membership check of its own and returns whatever market.RemoveDriver returns.
        /// </summary>
        public IDriver PickUpTeamMember(IDriversMarket market, IDriver driver)
        {
            // This method assumes that the driver is available in the market.
            var driverToRet = market.RemoveDriver(driver);
            UserState.Instance.Save();
            SaveMarketState();
            return driverToRet;
        }
        public void AddTeamMembers(IDriversMarket market, System.Collections.Generic.List<IDriver> newMembers)
        {
            market.AddDrivers(newMembers);
            UserState.Instance.Save();
            SaveMarketState();
        }
        /// <summary>
        /// Searches market drivers only; drivers already on a team are not included.
        /// </summary>
        public System.Collections.Generic.List<IDriver> GetMembersWithContractStatus(IDriversMarket market, ContractStatus status)
        {
            System.Collections.Generic.List<IDriver> driversWithStatus = new System.Collections.Generic.List<IDriver>();
            foreach (IDriver driver in market.AvailableMembers)
            {
                if (driver.ContractStatus == status)
                {
                    driversWithStatus.Add(driver);
                }
            }
            return driversWithStatus;
        }

        /// <summary>
        /// The four season hooks each forward every market driver to DriversController in turn;
        /// AddSeasonsPassed calls them in the order Starting, Starts, Ending, Ends.
        /// </summary>
        public void SeasonStarting(IDriversMarket market)
        {
            foreach (IDriver driver in market.AvailableMembers)
            {
                _dController.SeasonStarting(driver);
            }

            UserState.Instance.Save();
            SaveMarketState();
        }
        public void SeasonStarts(IDriversMarket market)
        {
            foreach (IDriver driver in market.AvailableMembers)
            {
                _dController.SeasonStarts(driver);
            }

            UserState.Instance.Save();
            SaveMarketState();
        }
        public void SeasonEnding(IDriversMarket market)
        {
            foreach (IDriver driver in market.AvailableMembers)
            {
                _dController.SeasonEnding(driver);
            }

            UserState.Instance.Save();
            SaveMarketState();
        }
        public void SeasonEnds(IDriversMarket market)
        {
            foreach (IDriver driver in market.AvailableMembers)
            {
                _dController.SeasonEnds(driver);
            }
            // Runs after the per-driver end-of-season update, so drivers who became retirable
            // during that update leave the market this season.
            market.AvailableMembers.RemoveAll(r => r.CanRetire == true);

            UserState.Instance.Save();
            SaveMarketState();
        }

        /// <summary>
        /// Replays each whole season in phase order, so with yearsPassed 3 SeasonEnds runs three
        /// times and retirees removed in year one are not processed later. Zero or negative values
        /// do nothing.
        /// </summary>
        public void AddSeasonsPassed(IDriversMarket market, int yearsPassed)
        {
            for (int i = 0; i < yearsPassed; ++i)
            {
                SeasonStarting(market);
                SeasonStarts(market);
                SeasonEnding(market);
                SeasonEnds(market);
            }
        }

        public void InitializeTurnable()
        {
            // Removing the handler before adding it means repeated calls leave exactly one
            // subscription.
            TurnController.Instance.changeTurnEvent -= OnChangeTurn;
            TurnController.Instance.changeTurnEvent += OnChangeTurn;
            _lastTurn = TurnController.Instance.currTurn.numTurn;
        }
        private void OnChangeTurn(Turn newTurn)
        {
            // Compares against the controller's current turn rather than the event argument; only
            // a changed turn number advances the registered markets.
            if (TurnController.Instance.currTurn.numTurn != _lastTurn)
            {
                _lastTurn = TurnController.Instance.currTurn.numTurn;
                // The user has ended the turn: Notify the controller.
                foreach (IDriversMarket market in _registeredTurnableMarkets)
                {
                    DriversMarketController.Instance.TurnPassed(market);
                }
            }
        }
        public void AddTurnableElement(IDriversMarket market)
        {
            if (_registeredTurnableMarkets.IndexOf(market) < 0)
            {
                _registeredTurnableMarkets.Add(market);
            }
        }
        public void RemoveTurnableElement(IDriversMarket market)
        {
            if (_registeredTurnableMarkets.IndexOf(market) >= 0)
            {
                _registeredTurnableMarkets.Remove(market);
            }
        }
        /// <summary>
        /// Advances one turn for a single market. InEvaluation drivers count down and are judged at
        /// zero, and SignedContract drivers count down their countersign window. A null market is
        /// ignored.
        /// </summary>
        public void TurnPassed(IDriversMarket market)
        {
            if (market == null)
            {
                return;
            }
            // Only drivers still listed in the market are advanced here; team drivers under
            // renewal are not visited by this loop.
            foreach (IDriver driver in market.AvailableMembers)
            {
                // We only care about the drivers that are being evaluated or for the countersrign of the contract in the turn.
                switch (driver.ContractStatus)
                {
                    case ContractStatus.InEvaluation:
                        driver.DecreaseContractEvaluationTime(false);
                        if (driver.RemainingContractEvaluationTime == 0)
                        {
                            // The verdict is always judged against the current user's team,
                            // whatever team made the offer.
                            OfferResponse responseToContract = DriversMarketController.Instance.EvaluateOffer(market, driver, UserState.Instance.CurrentUser.Team);
                            DriverResponseActionData driverResponseActionData = new DriverResponseActionData(driver, responseToContract == OfferResponse.Accepted);
                            // Queues a turn event keyed by the driver id carrying whether the
                            // offer was accepted; CountersignContract and RejectContract remove it
                            // by the same key.
                            TurnEventAction.GetInstance<DriverResponseAction>("DriverResponseActionMarket_" + driver.Id, 0, driverResponseActionData);
                        }
                        break;
                    case ContractStatus.SignedContract:
                        driver.DecreaseRemainingCountersignTime();
                        if (driver.RemainingCountersignTime == 0)
                        {
                            // The countersign window has run out, so the unsigned driver returns
                            // to the open market as Contractable.
                            driver.ContractStatus = ContractStatus.Contractable;
                        }
                        break;
                    default:
                        // Nothing to do here.
                        break;
                }
            }
        }
        /// <summary>
        /// Calls TurnPassed once per turn, e.g. 3 turns lower an evaluation time of 2 to zero on
        /// the second call and judge the offer there.
        /// </summary>
        public void AddTurnsPassed(IDriversMarket market, int turnsPassed)
        {
            for (int i = 0; i < turnsPassed; ++i)
            {
                TurnPassed(market);
            }
        }

        /// <summary>
        /// UI selection state that is held here between screens and reset by Clear.
        /// </summary>
        private IDriversMarket _selectedMarket;
        public IDriversMarket SelectedMarket
        {
            get
            {
                return _selectedMarket;
            }
            set
            {
                _selectedMarket = value;
            }
        }

        private IDriver _selectedDriver;
        public IDriver SelectedDriver
        {
            get
            {
                return _selectedDriver;
            }
            set
            {
                _selectedDriver = value;
            }
        }

        /// <summary>
        /// Counts market drivers with an open negotiation: both those still evaluating and those
        /// accepted but not yet countersigned.
        /// </summary>
        public int GetEvaluatingDrivers(IDriversMarket market)
        {
            int evaluatingDrivers = 0;
            foreach (IDriver driver in market.AvailableMembers)
            {
                if (driver.ContractStatus == ContractStatus.InEvaluation
                    || driver.ContractStatus == ContractStatus.SignedContract)
                {
                    evaluatingDrivers += 1;
                }
            }

            return evaluatingDrivers;
        }
        public int GetBookmarkedDrivers(IDriversMarket market)
        {
            int bookmarkedDrivers = 0;
            foreach (IDriver driver in market.AvailableMembers)
            {
                if (driver.Bookmarked)
                {
                    bookmarkedDrivers += 1;
                }
            }

            return bookmarkedDrivers;
        }

        /// <summary>
        /// Resets selections, empties the registered markets and sets the last turn to 0, so the
        /// next turn event with any other number advances markets again.
        /// </summary>
        public void Clear()
        {
            _selectedDriver = null;
            _selectedMarket = null;
            _registeredTurnableMarkets = new System.Collections.Generic.List<IDriversMarket>();
            _lastTurn = 0;
        }
    }
}
