/*
 * Runs the engineer market, where an acceptable offer signs the engineer at once instead of going
 * through a timed evaluation. CountersignContract then adds the signed engineer to the team and
 * removes it from the market. The evaluation and market-refill operations of the shared interface
 * throw InvalidOperationException. The season and turn hooks only save state or do nothing, so
 * registering a market for turns has no effect on engineers.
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
    public class EngineersMarketController : InstantiatedSingleton<EngineersMarketController>, ITeamMembersMarketController<IEngineersMarket, IEngineer>, ISeasonableController<IEngineersMarket>, ITurnableController<IEngineersMarket>, ITurnRegisterableController<IEngineersMarket>
    {
        /// <summary>
        /// Created here but not called by any of the hooks below.
        /// </summary>
        EngineersController _dController = new EngineersController();
        private int _lastTurn;
        System.Collections.Generic.List<IEngineersMarket> _registeredTurnableMarkets = new System.Collections.Generic.List<IEngineersMarket>();

        public EngineersMarketController() { }
        void SaveMarketState()
        {
            MarketState.Instance.Save();
        }
        public OfferResponse MakeOffer(IEngineersMarket market, IEngineer engineer, ITeam team, int offer, int length)
        {
            // A null engineer or market yields Rejected rather than MemberNotInList.
            if (engineer == null || market == null)
            {
                return OfferResponse.Rejected;
            }

            // Unlike drivers, only engineers listed in the market can receive an offer; team
            // engineers are never renegotiated here.
            if (!market.AvailableMembers.Contains(engineer))
            {
                return OfferResponse.MemberNotInList;
            }


            // The toolbox check is made on the offered wage directly; acceptance moves the
            // engineer to SignedContract and returns Accepted at once.
            if (TeamMemberToolbox.Instance.IsOfferAcceptable(engineer, offer))
            {                
                // In the case of Engineers, we don't put them on evaluation mode. If the offer is acceptable, they
                // are signed straightaway.
                engineer.ContractStatus = ContractStatus.SignedContract;
                UserState.Instance.Save();

                return OfferResponse.Accepted;
            }
            else
            {                
                // A rejected offer changes no engineer state; it only saves.
                UserState.Instance.Save();
                SaveMarketState();
                return OfferResponse.Rejected;
            }
        }
        /// <summary>
        /// Throws for every call; callers must not route engineers through the timed evaluation
        /// path.
        /// </summary>
        public OfferResponse EvaluateOffer(IEngineersMarket market, IEngineer engineer, ITeam team)
        {
            // Engineers are never in evaluation mode. The offers have to be accepted straightaway.
            throw new System.InvalidOperationException("Engineers never evaluate offers.");
        }
        public bool SpeedUpEvaluation(IEngineersMarket market, IEngineer driver, ITeam team, bool acceptAutomatically = false)
        {
            throw new System.InvalidOperationException("Engineers never evaluate offers.");
        }
        public bool CountersignContract(IEngineersMarket market, IEngineer engineer, ITeam team)
        {
            var teamCtrl = TeamsController.Instance;
            // The engineer was not in the team and the user has signed the offer
            // to make it part of the team. We have to add it and take it 
            // out of the market.
            if (teamCtrl.AddEngineer(team, engineer))
            {
                // Reached only if TeamsController accepted the engineer; on refusal nothing
                // changes and false is returned.
                engineer.ContractStatus = ContractStatus.OwnedByUser;
                PickUpTeamMember(market, engineer);

                UserState.Instance.Save();
                SaveMarketState();
                return true;
            }

            return false;
        }
        /// <summary>
        /// Returns null for an engineer that is not in the market, and otherwise removes it from
        /// the available list and returns it.
        /// </summary>
        public IEngineer PickUpTeamMember(IEngineersMarket market, IEngineer engineer)
        {
            // This method assumes that the engineer is available in the market.
            if (!market.AvailableMembers.Contains(engineer))
            {
                return null;
            }
            market.AvailableMembers.Remove(engineer);

            UserState.Instance.Save();
            SaveMarketState();
            return engineer;
        }
        /// <summary>
        /// Throws for every call, so the engineer market cannot be refilled through this
        /// controller.
        /// </summary>
        public void AddTeamMembers(IEngineersMarket market, System.Collections.Generic.List<IEngineer> newMembers)
        {
            throw new System.InvalidOperationException("You Cannot add new Engineers to the market.");
        }
        public System.Collections.Generic.List<IEngineer> GetMembersWithContractStatus(IEngineersMarket market, ContractStatus status)
        {
            System.Collections.Generic.List<IEngineer> engineersWithStatus = new System.Collections.Generic.List<IEngineer>();
            foreach (IEngineer driver in market.AvailableMembers)
            {
                if (driver.ContractStatus == status)
                {
                    engineersWithStatus.Add(driver);
                }
            }
            return engineersWithStatus;
        }

        /// <summary>
        /// Each season hook only persists state; engineers have no per-season updates, and
        /// AddSeasonsPassed just repeats these saves.
        /// </summary>
        public void SeasonStarting(IEngineersMarket market)
        {
            // Nothing to do here.
            UserState.Instance.Save();
            SaveMarketState();
        }
        public void SeasonStarts(IEngineersMarket market)
        {
            // Nothing to do here.
            UserState.Instance.Save();
            SaveMarketState();
        }
        public void SeasonEnding(IEngineersMarket market)
        {
            // Nothing to do here.
            UserState.Instance.Save();
            SaveMarketState();
        }
        public void SeasonEnds(IEngineersMarket market)
        {
            // Nothing to do here.
            UserState.Instance.Save();
            SaveMarketState();
        }

        public void AddSeasonsPassed(IEngineersMarket market, int yearsPassed)
        {
            for (int i = 0; i < yearsPassed; ++i)
            {
                SeasonStarting(market);
                SeasonStarts(market);
                SeasonEnding(market);
                SeasonEnds(market);
            }
        }

        /// <summary>
        /// Hooks the change-turn event the same way as for drivers, removing any previous
        /// subscription before adding the handler.
        /// </summary>
        public void InitializeTurnable()
        {
            TurnController.Instance.changeTurnEvent -= OnChangeTurn;
            TurnController.Instance.changeTurnEvent += OnChangeTurn;
            _lastTurn = TurnController.Instance.currTurn.numTurn;
        }
        /// <summary>
        /// Advances registered markets only when the turn number differs from the last one handled.
        /// </summary>
        private void OnChangeTurn(Turn newTurn)
        {
            if (TurnController.Instance.currTurn.numTurn != _lastTurn)
            {
                _lastTurn = TurnController.Instance.currTurn.numTurn;
                // The user has ended the turn: Notify the controller.
                foreach (IEngineersMarket market in _registeredTurnableMarkets)
                {
                    EngineersMarketController.Instance.TurnPassed(market);
                }
            }
        }
        public void AddTurnableElement(IEngineersMarket market)
        {
            if (_registeredTurnableMarkets.IndexOf(market) < 0)
            {
                _registeredTurnableMarkets.Add(market);
            }
        }
        public void RemoveTurnableElement(IEngineersMarket market)
        {
            if (_registeredTurnableMarkets.IndexOf(market) >= 0)
            {
                _registeredTurnableMarkets.Remove(market);
            }
        }
        /// <summary>
        /// No per-turn work: engineer offers are settled inside MakeOffer, so nothing waits on a
        /// turn countdown.
        /// </summary>
        public void TurnPassed(IEngineersMarket market)
        {

        }
        /// <summary>
        /// Calls the empty TurnPassed once per turn, so it has no visible effect.
        /// </summary>
        public void AddTurnsPassed(IEngineersMarket market, int turnsPassed)
        {
            for (int i = 0; i < turnsPassed; ++i)
            {
                TurnPassed(market);
            }
        }

        private IEngineersMarket _selectedMarket;
        public IEngineersMarket SelectedMarket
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

        private IEngineer _selectedEngineer;
        public IEngineer SelectedEngineer
        {
            get
            {
                return _selectedEngineer;
            }
            set
            {
                _selectedEngineer = value;
            }
        }

        /// <summary>
        /// Resets the registered markets and both selections.
        /// </summary>
        public void Clear()
        {
            _registeredTurnableMarkets = new System.Collections.Generic.List<IEngineersMarket>();
            _selectedMarket = null;
            _selectedEngineer = null;
        }
    }
}
