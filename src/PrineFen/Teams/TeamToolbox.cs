/*
 * Builds randomized team records for championships. InitData parses a JSON configuration into name
 * parts, logos, inclusive reputation and soft-currency ranges, a reserve-driver cap and per-tier
 * driver experience and skill settings, and it copies livery codes from AppConfiguration. InitData
 * must run before any generator, because the generators read these fields and the cached
 * TeamMemberToolbox. GenerateTeam fills a dictionary keyed by the ATTR_ constants, serializes it
 * to JSON and builds a Team from that string. GenerateChampionshipTeams calls GenerateOpponentTeam
 * once per opponent, passes a growing list of used livery colors through the calls and forces each
 * opponent's component levels relative to the user's car.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using PrineFen.Cars;
using PrineFen.Garage;
using PrineFen.TeamMembers;
using IPMiniJSON;
using IxvoZo;

namespace PrineFen.Teams
{
	public class TeamToolbox : InstantiatedSingleton<TeamToolbox>
	{
		/// <summary>
		/// Keys of the team dictionary that GenerateTeam fills and serializes.
		/// </summary>
		public const string ATTR_ID = "id";
		public const string ATTR_NAME = "name";
		public const string ATTR_LOGO = "logo";
		public const string ATTR_LIVERY_COLOR_CODE = "liveryColorCode";
		public const string ATTR_CHAMPIONSHIP_ID = "championshipId";
		public const string ATTR_REPUTATION = "reputation";
		public const string ATTR_FIRST_DRIVER = "firstDriver";
		public const string ATTR_SECOND_DRIVER = "secondDriver";
		public const string ATTR_FIRST_TEST_DRIVER = "firstTestDriver";
		public const string ATTR_SECOND_TEST_DRIVER = "secondTestDriver";
		public const string ATTR_ENGINEER = "engineer";
		public const string ATTR_RESERVE_DRIVERS = "reserveDrivers";
		public const string ATTR_RETIRED_DRIVERS = "retiredDrivers";
		public const string ATTR_SOFT_CURRENCY = "softCurrency";
		public const string ATTR_GARAGE = "garage";
		public const string ATTR_TIER = "tier";
		public const string ATTR_NUM_CHAMPIONSHIPS = "numChampionships";
		public const string ATTR_NUM_RACES = "numRaces";

		/// <summary>
		/// Keys that InitData reads from the configuration JSON.
		/// </summary>
		public const string ATTR_NAMES1 = "names1";
		public const string ATTR_NAMES2 = "names2";
		public const string ATTR_LIVERY_COLOR_CODES = "liveryColorCodes";
		public const string ATTR_LOGOS = "logos";
		public const string ATTR_REPUTATION_RANGE = "reputationRange";
		public const string ATTR_SOFT_CURRENCY_RANGE = "softCurrencyRange";
		public const string ATTR_MAX_NUM_RESERVE_DRIVERS = "maxNumReserveDrivers";
		public const string ATTR_POINTS_PER_REPUTATION_LEVEL = "pointsPerReputationLevel";
		public const string ATTR_KART_DRIVERS_EXPERIENCE = "kartDriversExperience";
		public const string ATTR_KART_DRIVERS_SKILL_RANGE = "kartDriversSkillRange";
		public const string ATTR_TIER1_DRIVERS_EXPERIENCE = "tier1DriversExperience";
		public const string ATTR_TIER1_DRIVERS_SKILL_RANGE = "tier1DriversSkillRange";
		public const string ATTR_TIER2_DRIVERS_EXPERIENCE = "tier2DriversExperience";
		public const string ATTR_TIER2_DRIVERS_SKILL_RANGE = "tier2DriversSkillRange";
		public const string ATTR_TIER3_DRIVERS_EXPERIENCE = "tier3DriversExperience";
		public const string ATTR_TIER3_DRIVERS_SKILL_RANGE = "tier3DriversSkillRange";
		public const string ATTR_TIER4_DRIVERS_EXPERIENCE = "tier4DriversExperience";
		public const string ATTR_TIER4_DRIVERS_SKILL_RANGE = "tier4DriversSkillRange";
		public const string ATTR_TIER5_DRIVERS_EXPERIENCE = "tier5DriversExperience";
		public const string ATTR_TIER5_DRIVERS_SKILL_RANGE = "tier5DriversSkillRange";

		/// <summary>
		/// Keys used for a team's history data.
		/// </summary>
		public const string ATTR_HISTORY = "history";
		public const string ATTR_HISTORY_CHAMPIONSHIP_LEVEL = "historyChampionshipLevel";
		public const string ATTR_HISTORY_PODIUMS = "historyPodiums";
		public const string ATTR_HISTORY_TROPHIES = "historyTrophies";
		public const string ATTR_HISTORY_POLE_POSITIONS = "historyPolePositions";
		public const string ATTR_HISTORY_FASTEST_LAPS = "historyFastestLaps";

		/// <summary>
		/// Set by InitData. Each driver-generating method dereferences it, so calling one of them
		/// before InitData throws a NullReferenceException.
		/// </summary>
		private TeamMemberToolbox _teamMemberToolbox;

		private string[] _names1;
		private string[] _names2;
		private string[] _logos;
		private string[] _liveryColorCodes;
		/// <summary>
		/// Each of these holds two elements, [min, max], and both ends are inclusive when a value
		/// is drawn from them.
		/// </summary>
		private int[] _reputationRange;
		private int[] _softCurrencyRange;
		/// <summary>
		/// Upper limit that GenerateReserveDrivers applies to the requested reserve count.
		/// </summary>
		private int _maxNumReserveDrivers;
		private int _pointsPerReputationLevel;
		/// <summary>
		/// Driver experience per championship tier, which GenerateOpponentTeam looks up by tier.
		/// </summary>
		private ExperienceType _kartExperienceLevel;
		private ExperienceType _tier1ExperienceLevel;
		private ExperienceType _tier2ExperienceLevel;
		private ExperienceType _tier3ExperienceLevel;
		private ExperienceType _tier4ExperienceLevel;
		private ExperienceType _tier5ExperienceLevel;
		/// <summary>
		/// Skill range per tier, parsed by InitData and exposed through the properties at the end
		/// of the class.
		/// </summary>
		private SkillRange _kartSkillRange;
		private SkillRange _tier1SkillRange;
		private SkillRange _tier2SkillRange;
		private SkillRange _tier3SkillRange;
		private SkillRange _tier4SkillRange;
		private SkillRange _tier5SkillRange;


        /// <summary>
        /// Returns the opponents for a championship in a fixed order: a strong first team, a weak
        /// second team, then numTeams - 2 mixed teams. At least two teams are returned, even when
        /// numTeams is below 2, because the loop then runs zero times. Every level is set relative
        /// to the user's car. For example, with component levels 3..5 the first team gets levels
        /// 4..7, the second team 3..4 and the rest 3..6. When isEssential is set, these become
        /// 6..7, 3..5 and 3..7, and the driver rarities are raised.
        /// </summary>
        public List<ITeam> GenerateChampionshipTeams(ChampionshipLevel championshipLevel, int numTeams,
			ITeam userTeam, bool isEssential = false)
		{
			var items = new List<ITeam>();
			ITeam team;
			IGarage garage;

			// Seeding the list with the user's livery keeps the opponents off that color until the
			// list is cleared.
			var prohibitedColors = new List<string>();
			prohibitedColors.Add(userTeam.LiveryColorCode);

			// Only components of these three AOD types have their levels forced. Any other type
			// keeps the levels that GenerateGarage gave it.
			SkillType[] aodTypes = { SkillType.Power, SkillType.Chassis, SkillType.Efficiency};


			//FIRST team
			int minLevel, maxLevel, minRarity, maxRarity;

			// The user's car sets the baseline. The min and max component levels of carData anchor
			// all three level bands below.
			var carData = CarToolbox.Instance.GetCarData(userTeam);
			minLevel = carData.minComponentLevel + 1;
			maxLevel = carData.maxComponentLevel + 2;
			minRarity = 3;
			maxRarity = 3;

			if (isEssential)
			{
				minLevel = carData.maxComponentLevel + 1;
			}

			// The first team's drivers are drawn with rarity exactly 3.
			team = GenerateOpponentTeam(userTeam, championshipLevel, prohibitedColors.ToArray(), minRarity, maxRarity);
			prohibitedColors.Add(team.LiveryColorCode);
			garage = team.Garage;

			foreach (var aodType in aodTypes)
			{
				foreach (var component in garage.GetAOD(aodType).GetComponents(true))
				{
					// The int overload of Random.Range excludes its upper bound, so the + 1 makes
					// maxLevel inclusive. For example, Range(4, 8) yields 4 to 7.
					var level = UnityEngine.Random.Range(minLevel, maxLevel + 1);
					component.ForceLevel(level);
				}
			}

			items.Add(team);

			// The first two teams count toward numTeams, so the loop below only builds the rest.
			numTeams--;


			//SECOND team
			minLevel = carData.minComponentLevel;
			maxLevel = carData.minComponentLevel + 1;
			minRarity = 1;
			maxRarity = 1;

			if (isEssential)
			{
				maxLevel = carData.minComponentLevel + 2;
				maxRarity = 2;
			}

			// In normal mode the second team's drivers have rarity 1. In essential mode they have
			// rarity 1 or 2.
			team = GenerateOpponentTeam(userTeam, championshipLevel, prohibitedColors.ToArray(), minRarity, maxRarity);
			prohibitedColors.Add(team.LiveryColorCode);
			garage = team.Garage;

			foreach (var aodType in aodTypes)
			{
				foreach (var component in garage.GetAOD(aodType).GetComponents(true))
				{
					var level = UnityEngine.Random.Range(minLevel, maxLevel + 1);
					component.ForceLevel(level);
				}
			}

			items.Add(team);

			numTeams--;


			//OTHER teams
			minLevel = carData.minComponentLevel;
			maxLevel = carData.maxComponentLevel + 1;
			minRarity = 1;
			maxRarity = 2;

			if (isEssential)
			{
				maxLevel = carData.maxComponentLevel + 2;
				minRarity = 2;
				maxRarity = 3;
			}

			for (var i = 0; i < numTeams; i++)
			{
				team = GenerateOpponentTeam(userTeam, championshipLevel, prohibitedColors.ToArray(), minRarity, maxRarity);
				prohibitedColors.Add(team.LiveryColorCode);

				// Once every configured color has been used, the list is emptied so the next
				// GenerateLiveryColorCode call still has candidates. Later teams may then repeat
				// colors, including the user's color.
				if (prohibitedColors.Count >= AppConfiguration.instance.liveryColors.Count)
				{
					prohibitedColors.Clear();
				}

				garage = team.Garage;

				foreach (var aodType in aodTypes)
				{
					foreach (var component in garage.GetAOD(aodType).GetComponents(true))
					{
						var level = UnityEngine.Random.Range(minLevel, maxLevel + 1);
						component.ForceLevel(level);
					}
				}

				items.Add(team);
			}

			return items;
		}

		/// <summary>
		/// Builds one opponent with two random drivers of the same experience and no reserves. The
		/// experience comes from the tier: Tier1 to Tier5 have their own settings, and any other
		/// level falls back to the kart setting. The team copies the user team's ChampionshipId and
		/// Tier, so the championshipLevel argument only picks the drivers and their experience.
		/// Reputation is not randomized here, so the team starts at MinReputation.
		/// </summary>
		public ITeam GenerateOpponentTeam(ITeam userTeam, ChampionshipLevel championshipLevel, string[] excludedLiveries = null,
			int minDriverRarity = 1, int maxDriverRarity = 1)
		{
			ExperienceType exp = ExperienceType.Rookie;
			switch (championshipLevel)
			{
				case ChampionshipLevel.Tier1:
					exp = _tier1ExperienceLevel;
					break;
				case ChampionshipLevel.Tier2:
					exp = _tier2ExperienceLevel;
					break;
				case ChampionshipLevel.Tier3:
					exp = _tier3ExperienceLevel;
					break;
				case ChampionshipLevel.Tier4:
					exp = _tier4ExperienceLevel;
					break;
				case ChampionshipLevel.Tier5:
					exp = _tier5ExperienceLevel;
					break;
				default:
					exp = _kartExperienceLevel;
					break;
			}

			var d1Exp = exp;
			var d2Exp = exp;

			var d1 = DriversDataConfigurator.Instance.GetRandomDriverBase(championshipLevel, minDriverRarity, maxDriverRarity);
			var d2 = DriversDataConfigurator.Instance.GetRandomDriverBase(championshipLevel, minDriverRarity, maxDriverRarity);

			return GenerateTeamWithoutReserves(d1, d2, d1Exp, d2Exp, userTeam.ChampionshipId, false, excludedLiveries, userTeam.Tier);
		}

		/// <summary>
		/// Initializes the data.
		/// </summary>
		/// <param name="serializedData">Data.</param>
		public void InitData(string serializedData)
		{
			_teamMemberToolbox = TeamMemberToolbox.Instance;

			// MiniJSON yields List<object> for arrays and long for integers, which is why the code
			// casts through (long) before (int). A missing key throws a KeyNotFoundException.
			var dict = Json.Deserialize(serializedData) as Dictionary<string, object>;

			var tmpList = (((List<object>)dict[TeamToolbox.ATTR_NAMES1]).Select(s => (string)s)).ToList();
			_names1 = tmpList.ToArray();

			tmpList = (((List<object>)dict[TeamToolbox.ATTR_NAMES2]).Select(s => (string)s)).ToList();
			_names2 = tmpList.ToArray();

			tmpList = (((List<object>)dict[TeamToolbox.ATTR_LOGOS]).Select(s => (string)s)).ToList();
			_logos = tmpList.ToArray();

			// Livery codes come from AppConfiguration.liveryColors, in that list's order, not from
			// the configuration JSON.
			_liveryColorCodes = new string[AppConfiguration.instance.liveryColors.Count];

			for(int i = 0; i < AppConfiguration.instance.liveryColors.Count; i++)
			{
				_liveryColorCodes[i] = AppConfiguration.instance.liveryColors[i].code;
			}

			var tmpListNum = (((List<object>)dict[TeamToolbox.ATTR_REPUTATION_RANGE]).Select(s => (long)s)).ToList();
			_reputationRange = tmpListNum.ConvertAll(i => (int)i).ToArray();

			tmpListNum = (((List<object>)dict[TeamToolbox.ATTR_SOFT_CURRENCY_RANGE]).Select(s => (long)s)).ToList();
			_softCurrencyRange = tmpListNum.ConvertAll(i => (int)i).ToArray();

			_pointsPerReputationLevel = (int)(long)dict[TeamToolbox.ATTR_POINTS_PER_REPUTATION_LEVEL];
			_maxNumReserveDrivers = (int)(long)dict[TeamToolbox.ATTR_MAX_NUM_RESERVE_DRIVERS];
			// Enum.Parse needs the JSON string to match an ExperienceType or SkillRange member
			// name exactly. Any other string throws.
			_kartExperienceLevel = (ExperienceType)Enum.Parse(typeof(ExperienceType), dict[TeamToolbox.ATTR_KART_DRIVERS_EXPERIENCE] as string);
			_kartSkillRange = (SkillRange)Enum.Parse(typeof(SkillRange), dict[TeamToolbox.ATTR_KART_DRIVERS_SKILL_RANGE] as string);
			_tier1ExperienceLevel = (ExperienceType)Enum.Parse(typeof(ExperienceType), dict[TeamToolbox.ATTR_TIER1_DRIVERS_EXPERIENCE] as string);
			_tier1SkillRange = (SkillRange)Enum.Parse(typeof(SkillRange), dict[TeamToolbox.ATTR_TIER1_DRIVERS_SKILL_RANGE] as string);
			_tier2ExperienceLevel = (ExperienceType)Enum.Parse(typeof(ExperienceType), dict[TeamToolbox.ATTR_TIER2_DRIVERS_EXPERIENCE] as string);
			_tier2SkillRange = (SkillRange)Enum.Parse(typeof(SkillRange), dict[TeamToolbox.ATTR_TIER2_DRIVERS_SKILL_RANGE] as string);
			_tier3ExperienceLevel = (ExperienceType)Enum.Parse(typeof(ExperienceType), dict[TeamToolbox.ATTR_TIER3_DRIVERS_EXPERIENCE] as string);
			_tier3SkillRange = (SkillRange)Enum.Parse(typeof(SkillRange), dict[TeamToolbox.ATTR_TIER3_DRIVERS_SKILL_RANGE] as string);
			_tier4ExperienceLevel = (ExperienceType)Enum.Parse(typeof(ExperienceType), dict[TeamToolbox.ATTR_TIER4_DRIVERS_EXPERIENCE] as string);
			_tier4SkillRange = (SkillRange)Enum.Parse(typeof(SkillRange), dict[TeamToolbox.ATTR_TIER4_DRIVERS_SKILL_RANGE] as string);
			_tier5ExperienceLevel = (ExperienceType)Enum.Parse(typeof(ExperienceType), dict[TeamToolbox.ATTR_TIER5_DRIVERS_EXPERIENCE] as string);
			_tier5SkillRange = (SkillRange)Enum.Parse(typeof(SkillRange), dict[TeamToolbox.ATTR_TIER5_DRIVERS_SKILL_RANGE] as string);
		}

		/// <summary>
		/// Generates the team.
		/// </summary>
		/// <returns>The team.</returns>
		public ITeam GenerateTeam(DriverDataItem d1, DriverDataItem d2, DriverDataItem dRes, ExperienceType driver1Experience = ExperienceType.Rookie, ExperienceType driver2Experience = ExperienceType.Rookie,
			ExperienceType reserveDriversExperience = ExperienceType.Rookie, int numReserveDrivers = 0, string championshipId = "", string[] excludedLiveries = null, bool generateReputation = false,
			ChampionshipLevel tier = ChampionshipLevel.Tier1)
		{
			//generate team serialized data dictionary
			Dictionary<string, object> dict = new Dictionary<string, object>();
			// A new GUID string each time, so ids need no shared counter.
			dict.Add(TeamToolbox.ATTR_ID, GenerateId());
			dict.Add(TeamToolbox.ATTR_NAME, GenerateName());
			dict.Add(TeamToolbox.ATTR_LOGO, GenerateLogo());
			dict.Add(TeamToolbox.ATTR_CHAMPIONSHIP_ID, championshipId);
			dict.Add(TeamToolbox.ATTR_NUM_CHAMPIONSHIPS, 0);
			dict.Add(TeamToolbox.ATTR_NUM_RACES, 0);
			dict.Add(TeamToolbox.ATTR_LIVERY_COLOR_CODE, GenerateLiveryColorCode(excludedLiveries));

			// With generateReputation the value is drawn from ReputationRange. Otherwise the team
			// starts at the lower bound.
			if (generateReputation)
			{
				dict.Add(TeamToolbox.ATTR_REPUTATION, GenerateReputation());
			}
			else
			{
				dict.Add(TeamToolbox.ATTR_REPUTATION, MinReputation);
			}

			dict.Add(TeamToolbox.ATTR_SOFT_CURRENCY, GenerateSoftCurrency());

			// Drivers are stored as their own serialized JSON strings nested inside the team
			// dictionary.
			dict.Add(TeamToolbox.ATTR_FIRST_DRIVER, _teamMemberToolbox.GenerateDriver(d1, driver1Experience).SerializedData);
			dict.Add(TeamToolbox.ATTR_SECOND_DRIVER, _teamMemberToolbox.GenerateDriver(d2, driver2Experience).SerializedData);
			// With numReserveDrivers at 0 no driver is generated, so dRes may be null, as
			// GenerateTeamWithoutReserves passes it.
			dict.Add(TeamToolbox.ATTR_RESERVE_DRIVERS, GenerateReserveDrivers(dRes, reserveDriversExperience, numReserveDrivers));
			dict.Add(TeamToolbox.ATTR_RETIRED_DRIVERS, new string[] { });
			dict.Add(TeamToolbox.ATTR_GARAGE, GarageToolbox.Instance.GenerateGarage().SerializedData);
			dict.Add(TeamToolbox.ATTR_TIER, tier);
			dict.Add(TeamToolbox.ATTR_HISTORY, GenerateHistory());

			// Every value is serialized once into a JSON string, and Team is built from that
			// string rather than from the dictionary.
			return new Team(Json.Serialize(dict));
		}

		public ITeam GenerateTeamWithoutReserves(DriverDataItem d1, DriverDataItem d2, ExperienceType driver1Experience = ExperienceType.Rookie, ExperienceType driver2Experience = ExperienceType.Rookie,
			string championshipId = "", bool generateReputation = false, string[] excludedLiveries = null, ChampionshipLevel tier = ChampionshipLevel.Tier1)
		{
			return GenerateTeam(d1, d2, null, driver1Experience, driver2Experience, ExperienceType.Rookie, 0, championshipId, excludedLiveries, generateReputation, tier);
		}

        /// <summary>
        /// Every reserve driver is generated from the same base d with the same experience. The
        /// count is capped at _maxNumReserveDrivers. For example, a request for 5 with a cap of 3
        /// yields 3 drivers. A negative count makes the array allocation throw.
        /// </summary>
        public string[] GenerateReserveDrivers(DriverDataItem d, ExperienceType experience = ExperienceType.Rookie, int numReserveDrivers = 0)
        {
            if (numReserveDrivers > _maxNumReserveDrivers)
            {
                numReserveDrivers = _maxNumReserveDrivers;
            }

            var res = new string[numReserveDrivers];

            for (var i = 0; i < res.Length; i++)
            {
                res[i] = _teamMemberToolbox.GenerateDriver(d, experience).SerializedData;
            }

            return res;
        }

		/// <summary>
		/// The experience picks the rarity of the base driver: Pro gets rarity 2, Legend gets 3,
		/// and Rookie or any other value gets 1. The starting min/max of 1 and 2 are overwritten in
		/// every branch.
		/// </summary>
		public IDriver GenerateTestDriver(ExperienceType experience = ExperienceType.Rookie, ChampionshipLevel level = ChampionshipLevel.Tier1)
		{
			int min = 1;
			int max = 2;

			switch (experience)
			{
				case ExperienceType.Rookie:
				default:
					min = 1;
					max = 1;
					break;
				case ExperienceType.Pro:
					min = 2;
					max = 2;
					break;
				case ExperienceType.Legend:
					min = 3;
					max = 3;
					break;
			}

			var d1 = DriversDataConfigurator.Instance.GetRandomDriverBase(level, min, max);

			return _teamMemberToolbox.GenerateDriver(d1, experience);

		}

        public string GenerateId()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Joins one random entry from Names1 and one from Names2 with a space. An empty array
        /// makes the index lookup throw.
        /// </summary>
        public string GenerateName()
        {
            var n1 = Names1[UnityEngine.Random.Range(0, Names1.Length)];
            var n2 = Names2[UnityEngine.Random.Range(0, Names2.Length)];
            return n1 + " " + n2;
        }

        public string GenerateLogo()
        {
            return Logos[UnityEngine.Random.Range(0, Logos.Length)];
        }

        /// <summary>
        /// Builds the candidate array with size total minus excluded, then fills it with the codes
        /// not found in excludedLiveries. For example, 8 codes with 2 excluded give 6 candidates.
        /// The size only matches when each excluded code appears once in LiveryColorCodes.
        /// </summary>
        public string GenerateLiveryColorCode(string[] excludedLiveries = null)
        {
            if (excludedLiveries == null || excludedLiveries.Length == 0)
            {
                return LiveryColorCodes[UnityEngine.Random.Range(0, LiveryColorCodes.Length)];
            }

            var liveries = new string[LiveryColorCodes.Length - excludedLiveries.Length];
            int index = 0;

            for (var i = 0; i < LiveryColorCodes.Length; i++)
            {
                if (Array.IndexOf(excludedLiveries, LiveryColorCodes[i]) == -1)
                {
                    liveries[index] = LiveryColorCodes[i];
                    index++;
                }
            }

            return liveries[UnityEngine.Random.Range(0, liveries.Length)];
        }

        /// <summary>
        /// The + 1 makes both ends inclusive. For example, a range of [10, 50] yields 10 to 50.
        /// </summary>
        public int GenerateReputation()
        {
            return UnityEngine.Random.Range(ReputationRange[0], ReputationRange[1] + 1);
        }

        /// <summary>
        /// Used as the starting reputation when GenerateTeam is not asked to randomize it.
        /// </summary>
        public int MinReputation
        {
            get
            {
                return ReputationRange[0];
            }
        }

        public int MaxReputation
        {
            get
            {
                return ReputationRange[1];
            }
        }

        /// <summary>
        /// One serialized HistoryElement per tier, with index 0 for Tier1 through index 4 for
        /// Tier5. There is no entry for any other level.
        /// </summary>
        public string[] GenerateHistory()
        {            
            string[] res = new string[5];
            res[0] = new HistoryElement(ChampionshipLevel.Tier1).SerializedData;
            res[1] = new HistoryElement(ChampionshipLevel.Tier2).SerializedData;
            res[2] = new HistoryElement(ChampionshipLevel.Tier3).SerializedData;
            res[3] = new HistoryElement(ChampionshipLevel.Tier4).SerializedData;
            res[4] = new HistoryElement(ChampionshipLevel.Tier5).SerializedData;

            return res;
        }

        /// <summary>
        /// Both ends of SoftCurrencyRange are inclusive, as with reputation.
        /// </summary>
        public int GenerateSoftCurrency()
        {
            return UnityEngine.Random.Range(SoftCurrencyRange[0], SoftCurrencyRange[1] + 1); 
        }

        /// <summary>
        /// These getters return the internal arrays themselves, so a caller that writes into them
        /// changes later generation.
        /// </summary>
        public string[] Names1
        {
            get
            {
                return _names1;
            }
        }

        public string[] Names2
        {
            get
            {
                return _names2;
            }
        }

        public string[] Logos
        {
            get
            {
                return _logos;
            }
        }

        public string[] LiveryColorCodes
        {
            get
            {
                return _liveryColorCodes;
            }
        }

        public int[] ReputationRange
        {
            get
            {
                return _reputationRange;
            }
        }

        public int[] SoftCurrencyRange
        {
            get
            {
                return _softCurrencyRange;
            }
        }

        /// <summary>
        /// Loads the sprite from the Resources folder at Sprites/Team/&lt;code&gt;. Resources.Load
        /// returns null when no such asset exists.
        /// </summary>
        public Sprite GetTeamLogo(string code)
        {
            var sprite = Resources.Load<Sprite>("Sprites/Team/" + code);
            return sprite;
        }

		/// <summary>
		/// Clamps the level before loading: value 0 is loaded as value 1, and MAX is loaded as 5.
		/// The file name is the enum's ToString text, so renaming a ChampionshipLevel member also
		/// changes the sprite path.
		/// </summary>
		public Sprite GetTierLogo(ChampionshipLevel level)
		{
			level = (ChampionshipLevel)((int)level == 0 ? 1 : (int)level);
			level = (ChampionshipLevel)(level == ChampionshipLevel.MAX ? 5 : (int)level);

			var sprite = Resources.Load<Sprite>("Sprites/Tiers/" + level.ToString());

			return sprite;
		}

        /// <summary>
        /// Looks up the Color for a livery code in AppConfiguration.
        /// </summary>
        public Color GetTeamLiveryColor(string code)
        {
            return AppConfiguration.instance.GetLiveryColorByCode(code);
        }

        /// <summary>
        /// The cap that GenerateReserveDrivers applies.
        /// </summary>
        public int MaxNumReserveDrivers
        { 
            get
            {
                return _maxNumReserveDrivers;
            }
        }

        /// <summary>
        /// Parsed by InitData and only exposed here. Nothing in this class uses it.
        /// </summary>
        public int PointsPerReputationLevel
        {
            get
            {
                return _pointsPerReputationLevel;
            }
        }

        public ExperienceType KartExperienceLevel
        {
            get
            {
                return _kartExperienceLevel;
            }
        }

        public ExperienceType Tier1ExperienceLevel
        {
            get
            {
                return _tier1ExperienceLevel;
            }
        }

        public ExperienceType Tier2ExperienceLevel
        {
            get
            {
                return _tier2ExperienceLevel;
            }
        }

        public ExperienceType Tier3ExperienceLevel
        {
            get
            {
                return _tier3ExperienceLevel;
            }
        }

        public ExperienceType Tier4ExperienceLevel
        {
            get
            {
                return _tier4ExperienceLevel;
            }
        }

        public ExperienceType Tier5ExperienceLevel
        {
            get
            {
                return _tier5ExperienceLevel;
            }
        }

        /// <summary>
        /// The skill ranges are parsed by InitData and only read through these getters. No
        /// generator in this class uses them.
        /// </summary>
        public SkillRange KartSkillRange
        {
            get
            {
                return _kartSkillRange;
            }
        }

        public SkillRange Tier1SkillRange
        {
            get
            {
                return _tier1SkillRange;
            }
        }

        public SkillRange Tier2SkillRange
        {
            get
            {
                return _tier2SkillRange;
            }
        }

        public SkillRange Tier3SkillRange
        {
            get
            {
                return _tier3SkillRange;
            }
        }

        public SkillRange Tier4SkillRange
        {
            get
            {
                return _tier4SkillRange;
            }
        }

        public SkillRange Tier5SkillRange
        {
            get
            {
                return _tier5SkillRange;
            }
        }
	}
}
