using System;
using System.Collections.Generic;
using IPMiniJSON;
using PrineFen.TeamMembers;
using PrineFen.Teams;
using IxvoZo;

namespace PrineFen.TeamMembersMarket {
    /// <summary>
    /// Builds markets by serializing generated members to JSON and handing that to the market
    /// constructors, so new and loaded markets go through the same parsing path.
    /// </summary>
    public class TeamMembersMarketToolbox : InstantiatedSingleton<TeamMembersMarketToolbox>
    {
        public const string ATTR_AVAILABLE_MEMBERS = "availableMembers";

        private TeamMemberToolbox _tmToolbox;

        #region INIT
        public TeamMembersMarketToolbox() { }
        /// <summary>
        /// Must run before any generate method, since _tmToolbox stays null until then.
        /// </summary>
        public void InitData() {
            _tmToolbox = InstantiatedSingleton<TeamMemberToolbox>.Instance;
        }
        #endregion

        #region API
        /// <summary>
        /// Generates the drivers market.
        /// </summary>
        /// <returns>The drivers market.</returns>
        /// <param name="level">Championship level.</param>
        public DriversMarket GenerateDriversMarket(ChampionshipLevel level) {
            // Uses the same split as the two-argument overload: about 15% legends, 35% pros and
            // the rest rookies.
            return GenerateDriversMarket(level, 20);
        }

        /// <summary>
        /// Generates the engineers market.
        /// </summary>
        /// <returns>The engineers market.</returns>
        /// <param name="numLeadEngineers">Number of lead engineers.</param>
        /// <param name="numMasterEngineers">Number of master engineers.</param>
        public EngineersMarket GenerateEngineersMarket(int numLeadEngineers, int numMasterEngineers) {
            var jsonData = new Dictionary<string, object>();
            jsonData.Add(ATTR_AVAILABLE_MEMBERS, GenerateEngineers(numLeadEngineers, numMasterEngineers));
            return new EngineersMarket(Json.Serialize(jsonData));
        }

        private string[] GenerateEngineers(int numLeadEngineers, int numMasterEngineers) {
            var engineers = new List<string>();

            // Negative counts are treated as zero.
            numLeadEngineers = numLeadEngineers >= 0 ? numLeadEngineers : 0;
            numMasterEngineers = numMasterEngineers >= 0 ? numMasterEngineers : 0;


            // lead engineers
            int numEngineersRange1 = numLeadEngineers / 2;
            // Integer division puts the odd engineer into Range2. For example, 5 leads give 2 in
            // Range1 and 3 in Range2.
            int numEngineersRange2 = numLeadEngineers - numEngineersRange1;

            SkillType skillType;
            // Skills are drawn without replacement from a pool of three, and the pool refills when
            // empty. Each run of three leads therefore covers Power, Efficiency and Chassis once.
            // The pool carries over from the Range1 loop into the Range2 loop.
            var skillsTypes = GetEngineersSkills();
            int skillIndex = 0;
            for (int i = 0; i < numEngineersRange1; i++) {
                if (skillsTypes.Count == 0) {
                    skillsTypes = GetEngineersSkills();
                }

                // Unity's integer Range excludes the upper bound, so the index is always within
                // the pool.
                skillIndex = UnityEngine.Random.Range(0, skillsTypes.Count);
                skillType = skillsTypes[skillIndex];
                skillsTypes.RemoveAt(skillIndex);
				engineers.Add(_tmToolbox.GenerateEngineer(EngineerRole.Lead, SkillRange.Range1, skillType).SerializedData);
            }

            for (int i = 0; i < numEngineersRange2; i++) {
                if (skillsTypes.Count == 0) {
                    skillsTypes = GetEngineersSkills();
                }

                skillIndex = UnityEngine.Random.Range(0, skillsTypes.Count);
                skillType = skillsTypes[skillIndex];
                skillsTypes.RemoveAt(skillIndex);
				engineers.Add(_tmToolbox.GenerateEngineer(EngineerRole.Lead, SkillRange.Range2, skillType).SerializedData);
            }

            // master engineers
            for (int i = 0; i < numMasterEngineers; i++) {
				// Masters always get Range3 and no skill type.
				engineers.Add(_tmToolbox.GenerateEngineer(EngineerRole.Master, SkillRange.Range3, SkillType.None).SerializedData);
            }

            return engineers.ToArray();
        }

        private List<SkillType> GetEngineersSkills() {
            var types = new SkillType[] {
                SkillType.Power,
                SkillType.Efficiency,
                SkillType.Chassis
            };
            return new List<SkillType>(types);
        }

		/// <summary>
		/// Generates the drivers market.
		/// </summary>
		/// <returns>The drivers market.</returns>
		/// <param name="tier">Championship tier.</param>
		/// <param name="number">Number of drivers needed.</param>
        public DriversMarket GenerateDriversMarket(ChampionshipLevel tier, int number) {
            var jsonData = new Dictionary<string, object>();
            // The casts truncate and the remainder goes to rookies. For example, 10 drivers give 1
            // legend, 3 pros and 6 rookies.
            var numLegends = (int) (number * 0.15f);
            var numPros = (int) (number * 0.35f);
            // A negative number yields negative counts, which GenerateDrivers clamps to zero.
            var numRookies = number - numLegends - numPros;

            jsonData.Add(ATTR_AVAILABLE_MEMBERS, GenerateDrivers(numRookies, numPros, numLegends, tier));
            return new DriversMarket(Json.Serialize(jsonData));
        }

		private string[] GenerateDrivers(int numRookies, int numPros, int numLegends, ChampionshipLevel tier) {
            var drivers = new List<string>();

            numRookies = numRookies >= 0 ? numRookies : 0;
            numPros = numPros >= 0 ? numPros : 0;
            numLegends = numLegends >= 0 ? numLegends : 0;

            for (int i = 0; i < numRookies; i++) {
                // Each experience band passes the same value twice to GetRandomDriverBase: 1 for
                // rookies, 2 for pros, 3 for legends.
                drivers.Add(_tmToolbox.GenerateDriver(
				InstantiatedSingleton<DriversDataConfigurator>.Instance.GetRandomDriverBase(tier, 1, 1), 
				ExperienceType.Rookie).SerializedData);
            }

            for (int i = 0; i < numPros; i++) {
				drivers.Add(_tmToolbox.GenerateDriver(
				InstantiatedSingleton<DriversDataConfigurator>.Instance.GetRandomDriverBase(tier, 2, 2), 
				ExperienceType.Pro).SerializedData);
            }

            for (int i = 0; i < numLegends; i++) {
				drivers.Add(_tmToolbox.GenerateDriver(
				InstantiatedSingleton<DriversDataConfigurator>.Instance.GetRandomDriverBase(tier, 3, 3), 
				ExperienceType.Legend).SerializedData);
            }

            return drivers.ToArray();
        }
		/// <summary>
		/// Generates new drivers.
		/// </summary>
		/// <returns>The new drivers.</returns>
		/// <param name="numRookies">Number rookies.</param>
		/// <param name="numPros">Number pros.</param>
		/// <param name="numLegends">Number legends.</param>
		/// <param name="tier">Tier.</param>
		public List<IDriver> GenerateNewDrivers(int numRookies, int numPros, int numLegends, ChampionshipLevel tier) {
			// Same generation as GenerateDrivers, but returns driver objects instead of serialized
			// strings and puts them in no market.
			var drivers = new List<IDriver>();
			
			numRookies = numRookies >= 0 ? numRookies : 0;
			numPros = numPros >= 0 ? numPros : 0;
			numLegends = numLegends >= 0 ? numLegends : 0;
			
			for (int i = 0; i < numRookies; i++) {
				drivers.Add(_tmToolbox.GenerateDriver(
					InstantiatedSingleton<DriversDataConfigurator>.Instance.GetRandomDriverBase(tier, 1, 1), 
					ExperienceType.Rookie));
			}
			
			for (int i = 0; i < numPros; i++) {
				drivers.Add(_tmToolbox.GenerateDriver(
					InstantiatedSingleton<DriversDataConfigurator>.Instance.GetRandomDriverBase(tier, 2, 2), 
					ExperienceType.Pro));
			}
			
			for (int i = 0; i < numLegends; i++) {
				drivers.Add(_tmToolbox.GenerateDriver(
					InstantiatedSingleton<DriversDataConfigurator>.Instance.GetRandomDriverBase(tier, 3, 3), 
					ExperienceType.Legend));
			}
			
			return drivers;
		}

		/// <summary>
		/// Gets the hard currency cost required to talk with the driver agent in order to get a contract offer
		/// </summary>
		/// <param name="driver">Driver.</param>
        public int GetAgentPhoneCallCost(IDriver driver) {
            // The cost scales with the driver's remaining evaluation time. With HCTurnSkip at 2
            // and 3 turns remaining, the call costs 6.
            return AppConfiguration.instance.HCTurnSkip * driver.RemainingContractEvaluationTime;
        }

		/// <summary>
		/// Gets the hard currency cost required to invite the driver agent to dinner in order to get a contract offer
		/// </summary>
		/// <param name="driver">Driver.</param>
		public int GetAgentDinnerCost(IDriver driver) {
			return driver.HCDinerCost;
		}

		/// <summary>
		/// Gets the engineer soft currency cost.
		/// </summary>
		/// <returns>The engineer soft currency cost.</returns>
		/// <param name="engineer">Engineer.</param>
		public int GetEngineerSoftCurrencyCost(IEngineer engineer) {
			if (engineer.Role == EngineerRole.Lead) {
				// The price depends on the first skill with a level above zero. It also depends on
				// the current user's team tier, not on anything else about this engineer.
				var skill = engineer.Skills.Find(delegate(TeamMemberSkill sk) {
					return sk.SkillLevel > 0;
				});

				return InstantiatedSingleton<EngineersDataConfigurator>.Instance.GetLeadEngineerCostBySkill(
					InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.Tier, skill.Type);
			} else {
				// exclude chief engineer from the market
				return 0;
			}
		}

		/// <summary>
		/// Gets the engineer hard currency cost.
		/// </summary>
		/// <returns>The engineer hard currency cost.</returns>
		/// <param name="engineer">Engineer.</param>
		public int GetEngineerHardCurrencyCost(IEngineer engineer) {
			// Only masters have a hard currency price, and only leads have a soft currency price.
			// Every other case returns 0.
			if (engineer.Role == EngineerRole.Master) {
				return InstantiatedSingleton<EngineersDataConfigurator>.Instance.GetMasterEngineerCostBySkill(
					InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.Tier);
			} else {
				// exclude chief engineer from the market
				return 0;
			}
		}
		#endregion
    }
}
