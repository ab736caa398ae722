/*
 * Holds one team's state: identity, reputation, soft currency, tier, driver and engineer slots,
 * garage and per-level history. The state is built from a JSON string by FromSerializedData and
 * written back by SerializedData. Clone chains the two to produce a copy with freshly constructed
 * members. Several computed lists gather the non-null members from the single slots and from the
 * reserve and retired lists. Raising the championship or race count saves the whole user state at
 * once.
 */
using System;
using System.Collections.Generic;
using PrineFen.Cars;
using PrineFen.Garage;
using PrineFen.Teams;
using IxvoZo.Serialize;
using IPMiniJSON;
using PrineFen.TeamMembers;
using PrineFen.TeamMembersMarket;
using IxvoZo;

namespace PrineFen.Teams {
	/// <summary>
	/// Team Model class, compared to <see cref="PrineFen.User"/>, <see cref="PrineFen.Teams.Race"/> and <see cref="PrineFen.Teams.Championship"/> classes,
	/// does not extend <see cref="PrineFen.UniqueRecord"/> class as the <see cref="PrineFen.User"/> will always have only one team.
	/// Similar to <see cref="PrineFen.Teams.Race"/> class, it wont contain a full reference to the <see cref="PrineFen.User"/>
	/// but its ID for the sake of performance.
	/// </summary>
	public class Team: ISerializable, IUnserializable, IIdentifiable, ITeam {
		/// <summary>
		/// Data accessed internally.
		/// </summary>
		protected Dictionary<string, object> _data;
		/// <summary>
		/// Assigned only in FromSerializedData. The reputation level and sub-level, and
		/// AddReputationPoints, therefore need a team that was built from serialized data.
		/// </summary>
		protected TeamToolbox _toolbox;


		/// <summary>
		/// A null or empty string leaves every field at its default, including null reserve,
		/// retired and history lists, which the computed member lists iterate.
		/// </summary>
		public Team(string serializedData = null) {
			if (!string.IsNullOrEmpty(serializedData)) {
				FromSerializedData(serializedData);
			}
		}

		private string _name;
		private string _logo;
		private string _liveryColorCode;
		private int _reputationPoints;
		private string _championshipId;
        private ChampionshipLevel _tier;
		private int _numChampionships;
		private int _numRaces;

		private IEngineer _engineer;
		private IDriver _firstDriver;
		private IDriver _secondDriver;
		private IDriver _firstTestDriver;
		private IDriver _secondTestDriver;
		private List<IDriver> _reserveDrivers;
		private List<IDriver> _retiredDrivers;
		private IGarage _garage;

		private Car _baseCar;
		/// <summary>
		/// Current user's soft currency
		/// </summary>
		private int _softCurrency;

		#region accessors

		public string Name { 
			get { return _name; }
			set { _name = value; }
		}

		public string Logo { 
			get { return _logo; }
			set { _logo = value; }
		}

		public string LiveryColorCode { 
			get { return _liveryColorCode; }
			set { _liveryColorCode = value; }
		}

		public int ReputationPoints { get { return _reputationPoints; } }
		/// <summary>
		/// Example: with 100 points per level, 250 reputation points give level 2 with sub-level
		/// 50.
		/// </summary>
		public int ReputationLevel { get { return _reputationPoints / _toolbox.PointsPerReputationLevel; } }
		public int ReputationSubLevel { get { return _reputationPoints % _toolbox.PointsPerReputationLevel; } }
		/// <summary>
		/// Adds first, then clamps to the minimum and then to the maximum. With a minimum of 0,
		/// adding -30 to 20 leaves 0. A result equal to either bound is simply rewritten to that
		/// bound.
		/// </summary>
		public void AddReputationPoints(int value) { 
			_reputationPoints += value;
			if (ReputationPoints <= _toolbox.MinReputation) {
				_reputationPoints = _toolbox.MinReputation;
			}

			if (ReputationPoints >= _toolbox.MaxReputation) {
				_reputationPoints = _toolbox.MaxReputation;
			}
		}

		public string ChampionshipId {
			get { return _championshipId; }
			set { _championshipId = value; }
		}

        public ChampionshipLevel Tier {
            get { return _tier; }
            set { _tier = value; }
        }

		/// <summary>
		/// Goes through SerializedData and the string constructor, so the copy gets new Driver,
		/// Engineer, Garage and HistoryElement objects and takes the ownership statuses that
		/// FromSerializedData assigns.
		/// </summary>
		public ITeam Clone() {
			ITeam clone = new Team(this.SerializedData);
			return clone;
		}

		public int NumChampionships { get { return _numChampionships; }}
		public void IncreaseNumChamiponships() {
			_numChampionships += 1;
            // Saves right after the increment so that the new count is persisted at once.
            InstantiatedSingleton<UserState>.Instance.SaveAll();
		}

		public int NumRaces { get { return _numRaces; }}
		public void IncreaseNumRaces() {
			_numRaces += 1;
            InstantiatedSingleton<UserState>.Instance.SaveAll();
        }
        

		public IEngineer Engineer { 
			get { return _engineer; }
			set { _engineer = value; }
		}

		public IDriver FirstDriver {
			get { return _firstDriver; }
			set { _firstDriver = value; }
		}

		public IDriver SecondDriver {
			get { return _secondDriver; }
			set { _secondDriver = value; }
		}

		public IDriver FirstTestDriver {
			get { return _firstTestDriver; }
			set { _firstTestDriver = value; }
		}

		public IDriver SecondTestDriver {
			get { return _secondTestDriver; }
			set { _secondTestDriver = value; }
		}

		public List<IDriver> ReserveDrivers {
			get { return _reserveDrivers; }
			set { _reserveDrivers = value; }
		}

		public List<IDriver> RetiredDrivers {
			get { return _retiredDrivers; }
			set { _retiredDrivers = value; }
		}

		/// <summary>
		/// Covers the two main drivers plus reserve and retired drivers; the test drivers and the
		/// engineer are not included. This is the same set that AgeableDrivers returns.
		/// </summary>
		public List<IAgeable> AgeableMembers { 
			get {
				var members = new List<IAgeable>();
				if (FirstDriver != null) {
					members.Add(FirstDriver);
				}
				if (SecondDriver != null) {
					members.Add(SecondDriver);
				}
				foreach (var d in ReserveDrivers) {
					if (d != null) {
						members.Add(d);
					}
				}
				foreach (var d in RetiredDrivers) {
					if (d != null) {
						members.Add(d);
					}
				}
				
				return members;
			}
		}

		/// <summary>
		/// Main and reserve drivers only; test and retired drivers are left out.
		/// </summary>
		public List<IDriver> ActiveDrivers { 
			get {
				var members = new List<IDriver>();
				if (FirstDriver != null) {
					members.Add(FirstDriver);
				}
				if (SecondDriver != null) {
					members.Add(SecondDriver);
				}
				foreach (var d in ReserveDrivers) {
					if (d != null) {
						members.Add(d);
					}
				}
				
				return members;
			}
		}

		public List<IDriver> AgeableDrivers { 
			get {
				var members = new List<IDriver>();
				if (FirstDriver != null) {
					members.Add(FirstDriver);
				}
				if (SecondDriver != null) {
					members.Add(SecondDriver);
				}
				foreach (var d in ReserveDrivers) {
					if (d != null) {
						members.Add(d);
					}
				}
				foreach (var d in RetiredDrivers) {
					if (d != null) {
						members.Add(d);
					}
				}
				
				return members;
			}
		}

		public IGarage Garage { 
			get { return _garage; }
			set { _garage = value; }
		}

		/// <summary>
		/// Car belonging to the user.
		/// </summary>
		/// <value>The base car.</value>
		public ICar BaseCar {
			get { return _baseCar; }
			// The value must be a Car or null; any other ICar throws InvalidCastException.
			set { _baseCar = (Car) value; }
		}

		/// <summary>
		/// Current user's car depending on the user's game state.
		/// </summary>
		/// <value>The current user's car.</value>
		private Car CurrentCar { get { return _baseCar; } }

		/// <summary>
		/// Soft Currency accessor
		/// </summary>
		public int SoftCurrency {
			get { return _softCurrency; }
		}

		/// <summary>
		/// Add a quantity to the SC wallet. The wallet never goes below zero.
		/// </summary>
		/// <returns>The resulting SC amount.</returns>
		/// <param name="value">Value.</param>
		public int AddSoftCurrency(int value) {
			// Clamps at zero. Example: a balance of 50 plus -80 becomes 0, and 0 is returned.
			_softCurrency += value;
			if (_softCurrency <= 0) {
				_softCurrency = 0;
			}

			return _softCurrency;
		}

		public int MonthlySpending {
			get {
				var total = 0;
				// Sums the current salary of every contractable member, so the engineer counts but
				// test and retired drivers do not.
				foreach (var m in ContractableMembers) {
					total += m.CurrentSalary;
				}
				return total;
			}
		}

		public int MonthlyGain {
			get {
				var total = 0;
				return total; 
			}
		}

		/// <summary>
		/// The engineer joins the main and reserve drivers here, which makes this the set of
		/// members that draw a monthly salary.
		/// </summary>
		public List<IContractable> ContractableMembers { 
			get {
				var members = new List<IContractable>();
				if (FirstDriver != null) {
					members.Add(FirstDriver);
				}
				if (SecondDriver != null) {
					members.Add(SecondDriver);
				}
				if (Engineer != null) {
					members.Add(Engineer);
				}
				foreach (var d in ReserveDrivers) {
					if (d != null) {
						members.Add(d);
					}
				}
				
				return members;
			}
		}

		public string Id { get { return _id; }}

		private string _id;
		#endregion

		#region history
		private List<IHistoryElement> _history;

		public List<IHistoryElement> History {
			get { return _history; }
		}

		/// <summary>
		/// Linear scan that returns the first element matching the level, or null if none matches.
		/// History must be non-null, which FromSerializedData ensures.
		/// </summary>
		public IHistoryElement GetHistoryElement(ChampionshipLevel tier) {
			foreach (var h in this.History) {
				if (h.ChampionshipLevel == tier) {
					return h;
				}
			}
			return null;
		}

		#endregion

		/// <summary>
		/// Gets the serialized data.
		/// </summary>
		/// <value>The serialized data.</value>
		public string SerializedData {
			// Optional slots are omitted when null, while every key that FromSerializedData
			// requires is always written. Lists become empty arrays when null, so a team can
			// always be read back.
			get {
				var data = new Dictionary<string, object>();
				data.Add("id", this.Id);
				data.Add("name", this.Name);
				data.Add("logo", this.Logo);
				data.Add("liveryColorCode", this.LiveryColorCode);
				data.Add("reputation", this.ReputationPoints);
				data.Add("softCurrency", this.SoftCurrency);
				data.Add("championshipId", this.ChampionshipId);
                // The tier is written as an enum value, and FromSerializedData reads it with
                // Enum.Parse on a string. The round trip relies on the tier being written as its
                // name.
                data.Add("tier", this.Tier);
				data.Add("numChampionships", this.NumChampionships);
				data.Add("numRaces", this.NumRaces);

				if (FirstDriver != null) {
					data.Add("firstDriver", FirstDriver.SerializedData);
				}
				if (SecondDriver != null) {
					data.Add("secondDriver", SecondDriver.SerializedData);
				}
				if (FirstTestDriver != null) {
					data.Add("firstTestDriver", FirstTestDriver.SerializedData);
				}
				if (SecondTestDriver != null) {
					data.Add("secondTestDriver", SecondTestDriver.SerializedData);
				}
				if (Engineer != null) {
					data.Add("engineer", Engineer.SerializedData);
				}

				var reserveDrivers = new List<string>();
				if (ReserveDrivers != null) {
					foreach (var d in ReserveDrivers) {
						reserveDrivers.Add(d.SerializedData);
					}
				}
				data.Add("reserveDrivers", reserveDrivers.ToArray());

				// A fresh list, so the retired array does not also hold the reserve entries.
				reserveDrivers = new List<string>();
				if (RetiredDrivers != null) {
					foreach (var d in RetiredDrivers) {
						reserveDrivers.Add(d.SerializedData);
					}
				}
				data.Add("retiredDrivers", reserveDrivers.ToArray());
				if (this.Garage != null) {
					data.Add("garage", this.Garage.SerializedData);
				}

				var history = new List<string>();
				if (History != null) {
					foreach (var h in History) {
						history.Add(h.SerializedData);
					}
				}

				data.Add("history", history.ToArray());
				return Json.Serialize(data);
			}
		}

		public void FromSerializedData(string data) {
			// "id", "name", "logo", "championshipId", "liveryColorCode", "reputation",
			// "numChampionships", "numRaces", "softCurrency", "tier", "reserveDrivers",
			// "retiredDrivers" and "history" must all be present. Numbers arrive boxed as long.
			_data = Json.Deserialize(data) as Dictionary<string, object>;

			// Fetched here so that any team built from data has the reputation settings it needs.
			_toolbox = InstantiatedSingleton<TeamToolbox>.Instance;

			_id = _data["id"] as string;
			_name = _data["name"] as string;
			_logo = _data["logo"] as string;
			_championshipId = _data["championshipId"] as string;
			_liveryColorCode = _data["liveryColorCode"] as string;

			// A missing key throws KeyNotFoundException. Values outside the int range are
			// truncated by the unchecked cast.
			_reputationPoints = (int) (long) _data["reputation"];
			_numChampionships = (int) (long) _data["numChampionships"];
			_numRaces = (int) (long) _data["numRaces"];

			// An absent or null optional slot leaves the field as it was. Calling this again on an
			// existing team keeps any driver the new data lacks.
			if (_data.ContainsKey("firstDriver") && _data["firstDriver"] != null) {
				_firstDriver = new Driver(_data["firstDriver"] as string);
			}

			if (_data.ContainsKey("secondDriver") && _data["secondDriver"] != null) {
				_secondDriver = new Driver(_data["secondDriver"] as string);
			}

			if (_data.ContainsKey("firstTestDriver") && _data["firstTestDriver"] != null) {
				_firstTestDriver = new Driver(_data["firstTestDriver"] as string);
				// Ownership is forced after construction, overriding whatever the driver's own
				// data held. The two main drivers and the reserve drivers are not given this
				// status here.
				_firstTestDriver.ContractStatus = ContractStatus.OwnedByUser;
			}

			if (_data.ContainsKey("secondTestDriver") && _data["secondTestDriver"] != null) {
				_secondTestDriver = new Driver(_data["secondTestDriver"] as string);
				_secondTestDriver.ContractStatus = ContractStatus.OwnedByUser;
			}

			if (_data.ContainsKey("engineer") && _data["engineer"] != null) {
				_engineer = new Engineer(_data["engineer"] as string);
				_engineer.ContractStatus = ContractStatus.OwnedByUser;
			}

			_softCurrency = (int) (long) _data["softCurrency"];
			if (_data.ContainsKey("garage") && _data["garage"] != null) {
				_garage = new Garage.Garage(_data["garage"] as string);
			}
            _tier = (ChampionshipLevel) Enum.Parse(typeof(ChampionshipLevel), _data["tier"] as string);

            // Arrays must deserialize as List<object>. The foreach casts each entry to string and
            // throws InvalidCastException on any other type.
            var rData = (List<object>) _data["reserveDrivers"];
            // Unlike the single slots, the lists are always replaced, so old entries never survive
            // a reload.
            _reserveDrivers = new List<IDriver>();
            foreach (string sdata in rData) {
                Driver d = new Driver(sdata);
                _reserveDrivers.Add(d);
            }

            rData = (List<object>) _data["retiredDrivers"];
            _retiredDrivers = new List<IDriver>();
            foreach (string sdata in rData) {
                Driver d = new Driver(sdata);
				d.ContractStatus = ContractStatus.OwnedByUser;
                _retiredDrivers.Add(d);
            }

			// Each history entry is a nested JSON string that HistoryElement parses on its own.
			var hData = (List<object>) _data["history"];
			_history = new List<IHistoryElement>();
			foreach (string sdata in hData) {
				_history.Add(new HistoryElement(sdata));
			}
		}
	}
}
