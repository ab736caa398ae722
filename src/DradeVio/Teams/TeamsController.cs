/*
 * Singleton that applies team-level changes: garage work, history counters, reputation, the driver
 * and engineer roster, contract countdowns, and season and turn progression. Most changes are
 * followed by a save of the whole UserState. Season phases fan out to one DriversController and
 * one EngineersController. Turn progression needs InitializeTurnable first: each new turn number
 * then runs TurnPassed for every registered team. Drivers sit in four places (first, second, a
 * capped reserve list and a retired list), and GetDriverRole tells which one by reference.
 */
using PrineFen.Cars;
using PrineFen.Teams;
using PrineFen.TeamMembers;
using DradeVio.Garage;
using DradeVio.TeamMembers;
using IxvoZo;
using PrineFen.Garage;
using System;
using Persistance;
using System.Collections.Generic;

namespace DradeVio.Teams
{
    /*
     * Classe responsável por controlar estruturas de TEAMS 
     */
    public class TeamsController : InstantiatedSingleton<TeamsController>, DradeVio.Interfaces.ISeasonableController<ITeam>, DradeVio.Interfaces.ITurnableController<ITeam>, DradeVio.Interfaces.ITurnRegisterableController<ITeam>
    {
		/// <summary>
		/// These per-member controllers are built once in the constructor and reused for every
		/// team.
		/// </summary>
		private DriversController _driversController;
		private EngineersController _engineersController;
		private GaragesController _garageController;
		/// <summary>
		/// Turn number last acted on. OnChangeTurn compares against it to skip events that leave
		/// the number unchanged.
		/// </summary>
		private int _lastTurn;
		/// <summary>
		/// Teams processed on each turn change. AddTurnableElement keeps this list free of
		/// duplicates.
		/// </summary>
		private List<ITeam> _registeredTurnableTeams;

		public TeamsController():base()
        {
			this._registeredTurnableTeams = new List<ITeam>();
			this._driversController = new DriversController();
			this._engineersController = new EngineersController();
			this._garageController = new GaragesController();
        }

        /// <summary>
        /// Persists the entire user state, not just one team. Most mutators below end with this
        /// call.
        /// </summary>
        public void SaveUserTeam()
        {
            UserState.Instance.Save();
        }
        
        public void SetTier(ITeam team, ChampionshipLevel tier)
        {
            team.Tier = tier;
            SaveUserTeam();
        }

        /// <summary>
        /// Saves only when the garage reports success, so a refused upgrade writes nothing.
        /// </summary>
        public bool UpgradeComponent(ITeam team, ComponentType type)
        {
            var upgradeResult = this._garageController.UpgradeComponent(team.Garage, type);
            if(upgradeResult)
            {
                UserState.Instance.Save();
            }
            return upgradeResult;
        }
        
        public bool InstallComponent(ITeam team, ComponentType type)
        {
            var installResult = this._garageController.InstallComponent(team.Garage, type);
            if(installResult)
            {
                UserState.Instance.Save();
            }
            return installResult;
        }

        /// <summary>
        /// Passes false to the garage and does not save. TurnPassed calls it for each registered
        /// team.
        /// </summary>
        public void DecreaseAllComponentsDevelopmentTime(ITeam team)
        {
			this._garageController.DecreaseAllComponentsDevelopmentTime(team.Garage, false);
        }
        
        public void DecreaseComponentDevelopmentTime(ITeam team, ComponentType type)
        {
            this._garageController.DecreaseComponentDevelopmentTime(team.Garage, type, false);
            
            UserState.Instance.Save();
        }

        /// <summary>
        /// Makes the same garage call as DecreaseComponentDevelopmentTime, but with the flag set to
        /// true.
        /// </summary>
        public void CompleteComponentDevelopmentTime(ITeam team, ComponentType type)
        {
	        this._garageController.DecreaseComponentDevelopmentTime(team.Garage, type, true);
	        UserState.Instance.Save();
        }

        public ICar GetUpgradedCar(ITeam team)
        {
			var toolbox = CarToolbox.Instance;
            return toolbox.GetUpgradedCar(team);
        }
        
        /// <summary>
        /// Increments every history entry at the given tier, so two entries at one level both grow.
        /// With no match, nothing changes, but the state is still saved. The three methods below
        /// follow the same pattern.
        /// </summary>
        public void IncreasePodiums(ITeam team, ChampionshipLevel tier)
        {
            foreach(var elem in team.History)
            {
                if(elem.ChampionshipLevel == tier)
                {
                    elem.IncreasePodiums();
                }
            }
            
            SaveUserTeam();
        }

        public void IncreaseTrophies(ITeam team, ChampionshipLevel tier)
        {
            foreach (var elem in team.History)
            {
                if (elem.ChampionshipLevel == tier)
                {
                    elem.IncreaseTrophies();
                }
            }
			
			SaveUserTeam();
		}

        public void IncreasePolePositions(ITeam team, ChampionshipLevel tier)
        {
            foreach (var elem in team.History)
            {
                if (elem.ChampionshipLevel == tier)
                {
                    elem.IncreasePolePositions();
                }
            }
			
			SaveUserTeam();
		}

        public void IncreaseFastestLaps(ITeam team, ChampionshipLevel tier)
        {
            foreach (var elem in team.History)
            {
                if (elem.ChampionshipLevel == tier)
                {
                    elem.IncreaseFastestLaps();
                }
            }
			
			SaveUserTeam();
		}

        public void AddReputationPoints(ITeam team, int points)
        {
            team.AddReputationPoints(points);
            UserState.Instance.Save();
        }
		
		/// <summary>
		/// Forwards only AgeableDrivers and skips a missing engineer. Each of the four season
		/// phases saves once.
		/// </summary>
		public void SeasonStarting(ITeam team)
		{
			foreach(var driver in team.AgeableDrivers)
			{
				this._driversController.SeasonStarting(driver);
			}
			
			var engineer = team.Engineer;
			if(engineer != null)
			{
				this._engineersController.SeasonStarting(engineer);
			}
			
			this.SaveUserTeam();
		}

        public void SeasonStarts(ITeam team)
		{
			foreach(var driver in team.AgeableDrivers)
			{
				this._driversController.SeasonStarts(driver);
			}
			
			var engineer = team.Engineer;
			if(engineer != null)
			{
				this._engineersController.SeasonStarts(engineer);
			}
			
			this.SaveUserTeam();
		}
		
        public void SeasonEnding(ITeam team)
		{
			foreach(var driver in team.AgeableDrivers)
			{
				this._driversController.SeasonEnding(driver);
			}
			
			var engineer = team.Engineer;
			if(engineer != null)
			{
				this._engineersController.SeasonEnding(engineer);
			}
			
			this.SaveUserTeam();
		}
		
        public void SeasonEnds(ITeam team)
		{
			foreach(var driver in team.AgeableDrivers)
			{
				this._driversController.SeasonEnds(driver);
			}
			
			var engineer = team.Engineer;
			if(engineer != null)
			{
				this._engineersController.SeasonEnds(engineer);
			}
			// Empties the engineer slot at every season end, after the engineer's own hook has
			// run, so the team starts the next season without one.
			team.Engineer = null;
			
			this.SaveUserTeam();
		}
		
        /// <summary>
        /// For example, yearsPassed = 2 ages each ageable driver twice, clears the engineer and
        /// saves eight times. Zero or a negative count does nothing.
        /// </summary>
        public void AddSeasonsPassed(ITeam team, int yearsPassed)
        {
			for (var i = 0; i < yearsPassed; i++)
			{
				this.SeasonStarting(team);
				this.SeasonStarts(team);
				this.SeasonEnding(team);
				this.SeasonEnds(team);
			}
        }

		/// <summary>
		/// Checks first, second, then the reserves, and returns at the first driver allowed to
		/// retire. Null entries are skipped.
		/// </summary>
		public bool HasRetirableDrivers(ITeam team)
		{
            var firstDriver = team.FirstDriver;
            if(firstDriver != null && firstDriver.CanRetire)
            {
				return true;
            }

			var secondDriver = team.SecondDriver;
			if(secondDriver != null && secondDriver.CanRetire)
			{
				return true;
			}

			foreach(var driver in team.ReserveDrivers)
			{
                if(driver != null && driver.CanRetire)
                {
					return true;
                }
			}

			return false;
		}

		/// <summary>
		/// Main drivers go through RetireDriver, which leaves them in place if they cannot retire.
		/// Reserves are handled inline: retirable ones are copied to RetiredDrivers when
		/// keepRetiredMembers is set, then removed. Nothing is saved, and empty main slots stay
		/// empty.
		/// </summary>
		public void RetireAllDrivers(ITeam team, bool keepRetiredMembers)
		{
			if(team.FirstDriver != null)
			{
				this.RetireDriver(team, team.FirstDriver, keepRetiredMembers);
			}

			if(team.SecondDriver != null)
			{
				this.RetireDriver(team, team.SecondDriver, keepRetiredMembers);
			}

			foreach(var driver in team.ReserveDrivers)
			{
				if(driver != null && driver.CanRetire && keepRetiredMembers)
				{
					team.RetiredDrivers.Add(driver);
				}
			}
			team.ReserveDrivers.RemoveAll(r => r != null && r.CanRetire == true);
		}

		public bool RetireDriver(ITeam team, IDriver driver, bool keepRetiredMembers, bool forceRetirement = false)
		{
			// Refuses unknown or already retired drivers before the CanRetire check.
			// forceRetirement bypasses only CanRetire.
			var driverRole = this.GetDriverRole(team, driver);
			if(driverRole == DriverRole.NotInTeam || driverRole == DriverRole.Retired)
			{
				return false;
			}
			
			if(!driver.CanRetire && !forceRetirement)
			{
				return false;
			}
			
			// When keepRetiredMembers is false, the driver leaves the team entirely instead of
			// moving to the retired list.
			if(keepRetiredMembers)
			{
				team.RetiredDrivers.Add(driver);
			}

			switch(driverRole)
			{
				case DriverRole.First:
					team.FirstDriver = null;
					break;
				case DriverRole.Second:
					team.SecondDriver = null;
					break;
				case DriverRole.Reserve:
					team.ReserveDrivers.Remove(driver);
					break;
			}
			return true;
		}
		
		/// <summary>
		/// Nulls every slot of the old list before replacing it, so any other holder of that list
		/// sees only nulls.
		/// </summary>
		public void CleanupRetiredList(ITeam team)
		{
			for(var i = 0; i < team.RetiredDrivers.Count; i++)
			{
				team.RetiredDrivers[i] = null;
			}
			team.RetiredDrivers = new List<IDriver>();
		}
		
		/// <summary>
		/// Searches in this order: first, second, reserves, retired, comparing references through
		/// the interface. A null driver matches an empty first slot and is reported as First.
		/// </summary>
		public DriverRole GetDriverRole(ITeam team, IDriver driver)
		{
			if(team.FirstDriver == driver)
			{
				return DriverRole.First;
			}
			
			if(team.SecondDriver == driver)
			{
				return DriverRole.Second;
			}
			
			foreach(var driverElem in team.ReserveDrivers)
			{
				if(driverElem == driver)
				{
					return DriverRole.Reserve;
				}
			}
			
			foreach(var driverElem in team.RetiredDrivers)
			{
				if(driverElem == driver)
				{
					return DriverRole.Retired;
				}
			}
			
			return DriverRole.NotInTeam;
		}
		
		/// <summary>
		/// Frees the driver's place wherever it is, marks the driver Contractable and saves.
		/// NotInTeam returns null with no change. Empty main slots are not refilled here.
		/// </summary>
		public IDriver RemoveDriver(ITeam team, IDriver driver)
		{
			switch(this.GetDriverRole(team, driver))
			{
				case DriverRole.First:
					team.FirstDriver = null;
					break;
				case DriverRole.Second:
					team.SecondDriver = null;
					break;
				case DriverRole.Reserve:
					team.ReserveDrivers.Remove(driver);
					break;
				case DriverRole.Retired:
					team.RetiredDrivers.Remove(driver);
					break;
				default:
				case DriverRole.NotInTeam:
					return null;
			}

			driver.ContractStatus = PrineFen.TeamMembersMarket.ContractStatus.Contractable;
			this.SaveUserTeam();
			return driver;
		}
		
		public IDriver SellDriver(ITeam team, IDriver driver)
		{
			var auxDriver = this.RemoveDriver(team, driver);
			if(auxDriver != null)
			{
				// Credits FinancialValue as soft currency and logs the same amount as a market-in
				// cash movement. Reserves then move up into empty main slots before a second save.
				UserState.Instance.AddSoftCurrency(auxDriver.FinancialValue);
				DradeVio.Finance.FinanceController.Instance.AddCashMovement(CashMovementAction.MarketIn(auxDriver.FinancialValue));
				this._RemapDrivers(team);
				this.SaveUserTeam();
				return auxDriver;
			}
			
			return null;
		}

		public bool AddDriver(ITeam team, IDriver driver, DriverRole role)
		{
			var toolbox = TeamToolbox.Instance;
			var currentRole = this.GetDriverRole(team, driver);
			// A driver already in any place, retired included, cannot be added.
			if(currentRole != DriverRole.NotInTeam)
			{
				return false;
			}
			
			switch(role)
			{
				case DriverRole.First:
					if(team.FirstDriver != null)
					{
						return false;
					}
					team.FirstDriver = driver;
					break;
				case DriverRole.Second:
					if(team.SecondDriver != null)
					{
						return false;
					}
					team.SecondDriver = driver;
					break;
				case DriverRole.Reserve:
					if(team.ReserveDrivers.Count >= toolbox.MaxNumReserveDrivers)
					{
						return false;
					}
					team.ReserveDrivers.Add(driver);
					break;
				default:
					return false;
			}

			driver.ContractStatus = PrineFen.TeamMembersMarket.ContractStatus.OwnedByUser;
			this.SaveUserTeam();
			return true;
		}

		/// <summary>
		/// Takes the first free place, in the order first, second, reserve, and adjusts the test
		/// slots when a main slot is taken.
		/// </summary>
		public bool AddDriver(ITeam team, IDriver driver)
		{
			var currentRole = this.GetDriverRole(team, driver);
			if(currentRole != DriverRole.NotInTeam)
			{
				return false;
			}
			
			if(team.FirstDriver == null)
			{
				// Example: test drivers A and B become B and A. With only A set, A moves to the
				// second test slot and the first becomes empty.
				if(team.FirstTestDriver != null)
				{
					// Swaps the contents of the two test slots.
					var secondTestDriver = team.SecondTestDriver;
					team.SecondTestDriver = team.FirstTestDriver;
					team.FirstTestDriver = secondTestDriver;
				}
				return this.AddDriver(team, driver, DriverRole.First);
			}

			if(team.SecondDriver == null)
			{
				// The second test driver replaces whatever sat in the first test slot, and the
				// second test slot is left empty.
				if(team.SecondTestDriver != null)
				{
					team.FirstTestDriver = team.SecondTestDriver;
					team.SecondTestDriver = null;
				}
				return this.AddDriver(team, driver, DriverRole.Second);
			}

			return this.AddDriver(team, driver, DriverRole.Reserve);
		}

		public int NumEmptyDriveSlots(ITeam team)
		{
			var toolbox = TeamToolbox.Instance;
			// Capacity is the reserve cap plus the two main slots. With a cap of 3, a first driver
			// and two reserves, the result is 5 - 1 - 2 = 2. Null reserve entries count as empty.
			var numEmptySlots = toolbox.MaxNumReserveDrivers + 2;
			if(team.FirstDriver != null)
			{
				numEmptySlots--;
			}

			if(team.SecondDriver != null)
			{
				numEmptySlots--;
			}

			foreach(var reserveDriver in team.ReserveDrivers)
			{
				if(reserveDriver != null)
				{
					numEmptySlots--;
				}
			}
			return numEmptySlots;
		}
		
		public void ImproveDriverSkill(ITeam team, IDriver driver, SkillType skill, int newPoints)
		{
            driver.GetSkill(skill).AddPoints(newPoints);
			this.SaveUserTeam();
		}
		
		public void AddFirstTestDriver(ITeam team, IDriver driver = null)
		{
			team.FirstTestDriver = driver;
			this.SaveUserTeam();
		}

		public void AddSecondTestDriver(ITeam team, IDriver driver = null)
		{
			team.SecondTestDriver = driver;
			this.SaveUserTeam();
		}
		
		/// <summary>
		/// Fills only an empty engineer slot; an occupied slot is never replaced here.
		/// </summary>
		public bool AddEngineer(ITeam team, IEngineer engineer)
		{
			if(team.Engineer != null)
			{
				return false;
			}

			engineer.ContractStatus = PrineFen.TeamMembersMarket.ContractStatus.OwnedByUser;
			team.Engineer = engineer;
			this.SaveUserTeam();
			return true;
		}
		
		/// <summary>
		/// Unlike RemoveDriver, leaves the engineer's ContractStatus unchanged.
		/// </summary>
		public IEngineer RemoveEngineer(ITeam team)
		{
			if(team.Engineer != null)
			{
				var engineer = team.Engineer;
				team.Engineer = null;
				this.SaveUserTeam();
				return engineer;
			}
			return null;
		}
		
		/// <summary>
		/// Runs each turn for each active driver. Lengths of 15 and 5 queue a will-expire event
		/// keyed by the driver Id. At 0, the driver gets an expired event, is removed and reserves
		/// move up, except during FourthTurn, when the driver stays at 0. Otherwise, pending
		/// evaluations and countersigns count down.
		/// </summary>
		public void DecreaseAllDriversContractTime(ITeam team)
		{
			foreach(IDriver driver in team.ActiveDrivers)
			{
				driver.DecreaseContractLengthTime(false);
				if(driver.ContractLength == 15)
				{
					TurnEventAction.GetInstance<DriverContractWillExpireAction>("driverContractExpire"+driver.Id, 0, driver);
				}
				
				if(driver.ContractLength == 5)
				{
					TurnEventAction.GetInstance<DriverContractWillExpireAction>("driverContractExpire"+driver.Id, 0, driver);
				}
				
				if (driver.ContractLength == 0)
				{
					if(TurnController.Instance.currTurn.GetType() != typeof(FourthTurn))
					{
						TurnEventAction.GetInstance<DriverContractHasExpiredAction>("driverContractExpired"+driver.Id, 0, driver);
						this.RemoveDriver(team, driver);
						this._RemapDrivers(team);
					}
				}
				else
				{
					if (driver.ContractStatus == PrineFen.TeamMembersMarket.ContractStatus.InEvaluation)
					{
						driver.DecreaseContractEvaluationTime(false);
						if(driver.RemainingContractEvaluationTime == 0)
						{
							// When evaluation time runs out, the offer is judged in the market
							// controller's SelectedMarket against the current user's team, not the
							// team argument.
							var offerResponse = TeamMembersMarket.DriversMarketController.Instance.EvaluateOffer(TeamMembersMarket.DriversMarketController.Instance.SelectedMarket, driver, UserState.Instance.CurrentUser.Team);
							if(driver.ContractStatus == PrineFen.TeamMembersMarket.ContractStatus.RejectedContract)
							{
								// A rejected offer returns the driver to OwnedByUser. The response
								// event still reports whether the offer was accepted.
								driver.ContractStatus = PrineFen.TeamMembersMarket.ContractStatus.OwnedByUser;
							}
							var driverResponseAction = new DriverResponseActionData(driver, offerResponse == PrineFen.TeamMembersMarket.OfferResponse.Accepted);
							TurnEventAction.GetInstance<DriverResponseAction>("DriverResponseActionTeam_"+driver.Id, 0, driverResponseAction);
						}
					}

					if (driver.ContractStatus == PrineFen.TeamMembersMarket.ContractStatus.SignedContract)
					{
						driver.DecreaseRemainingCountersignTime();
						if(driver.RemainingCountersignTime == 0)
						{
							driver.ContractStatus = PrineFen.TeamMembersMarket.ContractStatus.OwnedByUser;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Shortens active contracts without saving. Lengths above 20 become 20; others are divided
		/// by 1.5 and truncated, with a floor of 1. For example, 20 becomes 13, 3 becomes 2, and 1
		/// or 0 becomes 1.
		/// </summary>
		public void ForceDriversContractLengthNotPayed(ITeam team)
		{
			foreach(IDriver driver in team.ActiveDrivers)
			{
				if(driver.ContractLength > 20)
				{
					driver.ContractLength = 20;
				}
				else
				{
					driver.ContractLength = (int) ( ( (float)driver.ContractLength) / 1.5f);
					if(driver.ContractLength <= 1)
					{
						driver.ContractLength = 1;
					}
				}
			}
		}
		
		/// <summary>
		/// Promotes drivers from the front of the reserve list into empty main slots. For example,
		/// both slots empty with reserves A, B, C gives first A, second B and reserves C.
		/// </summary>
		private void _RemapDrivers(ITeam team)
		{
			if(team.FirstDriver == null)
			{
				if(team.ReserveDrivers.Count > 0)
				{
					var driver = (IDriver) team.ReserveDrivers[0];
					team.ReserveDrivers.RemoveAt(0);
					team.FirstDriver = driver;
				}
			}
			
			if(team.SecondDriver == null)
			{
				if(team.ReserveDrivers.Count > 0)
				{
					var driver = (IDriver) team.ReserveDrivers[0];
					team.ReserveDrivers.RemoveAt(0);
					team.SecondDriver = driver;
				}
			}
		}
		
		public void InitializeTurnable()
		{
			// Removing the handler before adding it keeps repeated initialisation from subscribing
			// twice.
			TurnController.Instance.changeTurnEvent -= this.OnChangeTurn;
			TurnController.Instance.changeTurnEvent += this.OnChangeTurn;
			
			this._lastTurn = TurnController.Instance.currTurn.numTurn;
		}
		
		/// <summary>
		/// Reads the controller's current turn instead of newTurn, and acts only when its number
		/// has changed since the last event.
		/// </summary>
		private void OnChangeTurn(Turn newTurn)
		{	
			if(TurnController.Instance.currTurn.numTurn != this._lastTurn)
			{
				this._lastTurn = TurnController.Instance.currTurn.numTurn;
				foreach(var team in this._registeredTurnableTeams)
				{
					TeamsController.Instance.TurnPassed(team);
				}
			}
		}
		
		public void AddTurnableElement(ITeam team)
		{
			if(this._registeredTurnableTeams.IndexOf(team) < 0)
			{
				this._registeredTurnableTeams.Add(team);
			}
		}
		
		public void RemoveTurnableElement(ITeam team)
		{
			if(this._registeredTurnableTeams.IndexOf(team) >= 0)
			{
				this._registeredTurnableTeams.Remove(team);
			}
		}
		
		public void TurnPassed(ITeam team)
		{
			this.DecreaseAllComponentsDevelopmentTime(team);
			this.DecreaseAllDriversContractTime(team);
		}

		public void AddTurnsPassed(ITeam team, int turnsPassed)
		{
			for (var i = 0; i < turnsPassed; i++)
			{
				this.TurnPassed(team);
			}
		}
		
		/// <summary>
		/// Resets the registrations and the turn marker, but the changeTurnEvent subscription stays
		/// in place.
		/// </summary>
		public void Clear()
		{
			this._registeredTurnableTeams = new List<ITeam>();
			this._lastTurn = 0;
		}
    }
}
