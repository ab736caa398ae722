/*
 * Garage configuration store and lookup helper. InitData must run first: it parses a JSON config
 * into the maximum component level, the engineer level multipliers, the ordered component types of
 * each of the three areas (power, chassis, efficiency) and one special component per area. The
 * area lookups read only these fields. Cost, skip and development-time queries find a team's
 * component through its garage and take their numbers from GarageDataConfigurator, keyed by tier,
 * type and level. It also builds view objects for the UI and generates new garages as JSON.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using IxvoZo;
using PrineFen.TeamMembers;
using PrineFen.Teams;
using TalleTix;
using IPMiniJSON;
using PrineFen.Garage.VO;

namespace PrineFen.Garage
{
	public class GarageToolbox: InstantiatedSingleton<GarageToolbox>
	{
		/// <summary>
		/// Keys of garage JSON records; GenerateGarage writes ATTR_ID and ATTR_AODS.
		/// </summary>
		public const string ATTR_ID 							= "id";
		public const string ATTR_TYPE 							= "type";
		public const string ATTR_LEVEL 							= "level";
		public const string ATTR_REMAINING_DEVELOPMENT_TIME 	= "remainingDevelopmentTime";
		public const string ATTR_COMPONENTS 					= "components";
		public const string ATTR_SPECIAL_COMPONENT 				= "specialComponent";
		public const string ATTR_AODS 							= "aods";

		/// <summary>
		/// Keys of the configuration object that InitData parses.
		/// </summary>
		public const string ATTR_COMPONENT_MAX_LEVEL 			= "componentMaxLevel";
		public const string ATTR_COMPONENT_UPGRADE_PRICE_RANGE 	= "componentUpgradePriceRange";
		public const string ATTR_COMPONENT_ENGINEER_LEVEL_MULTIPLIERS
																= "componentEngineersLevelMultipliers";
		public const string ATTR_COMPONENT_TIME_TO_DEVELOP_RANGE
																= "componentTimeToDevelopRange";
		public const string ATTR_POWER_COMPONENTS 				= "powerComponents";
		public const string ATTR_CHASSIS_COMPONENTS 			= "chassisComponents";
		public const string ATTR_EFFICIENCY_COMPONENTS 			= "efficiencyComponents";
		
		public const string ATTR_POWER_COMPONENT_SPECIAL 		= "powerComponentSpecial";
		public const string ATTR_CHASSIS_COMPONENT_SPECIAL 		= "chassisComponenentSpecial";
		public const string ATTR_EFFICIENCY_COMPONENT_SPECIAL 	= "efficiencyComponentSpecial";	
		
		/// <summary>
		/// All of these stay at zero or null until InitData runs.
		/// </summary>
		int _componentMaxLevel;
		int[] _componentEngineersLevelMultipliers;
		ComponentType[] _powerComponentTypes;
		ComponentType[] _chassisComponentTypes;
		ComponentType[] _efficiencyComponentTypes;
		ComponentType _powerComponentTypeSpecial;
		ComponentType _chassisComponentTypeSpecial;
		ComponentType _efficiencyComponentTypeSpecial;

		/// <summary>
		/// Fixed area order; GenerateGarageAODs emits one serialized area per entry in this order,
		/// so a generated garage has three areas.
		/// </summary>
		readonly SkillType[] _aodTypes = new SkillType[] {
			SkillType.Power,
			SkillType.Chassis,
			SkillType.Efficiency
		};

		
		
		public GarageToolbox()
		{
		}

		public int ComponentMaxLevel
		{
			get { return _componentMaxLevel; }
		}

		public int[] ComponentEngineersLevelMultipliers 
		{
			get { return _componentEngineersLevelMultipliers; }
		}

		public ComponentType[] PowerComponentTypes
		{
			get {return _powerComponentTypes;}
		}

		public ComponentType[] ChassisComponentTypes
		{
			get {return _chassisComponentTypes;}
		}

		public ComponentType[] EfficiencyComponentTypes
		{
			get {return _efficiencyComponentTypes;}
		}


		public ComponentType PowerComponentTypeSpecial
		{
			get {return _powerComponentTypeSpecial;}
		}
		public ComponentType ChassisComponentTypeSpecial
		{
			get {return _chassisComponentTypeSpecial;}
		}
		public ComponentType EfficiencyComponentTypeSpecial
		{
			get {return _efficiencyComponentTypeSpecial;}
		}

		/// <summary>
		/// A null team falls back to the current user's team. At or above ComponentMaxLevel the
		/// cost is 0; for example, with a maximum of 10 a level-10 component costs 0. Below that,
		/// the cost comes from the configurator for the team's tier, the component type and the
		/// current level.
		/// </summary>
		public int GetComponentUpgradeCost(ComponentType componentType, ITeam team = null)
		{
			if (team == null)
				team = UserState.Instance.CurrentUser.Team;

			GarageToolbox toolbox = GarageToolbox.Instance;
			IGarageComponent component = team.Garage.GetComponent(componentType);
			int level = component.Level;
			if (component.Level >= toolbox.ComponentMaxLevel)
			{
				return 0;
			}
		
            int valueForLevel = GarageDataConfigurator.Instance.GetCost(team.Tier, componentType, component.Level);
			return valueForLevel;
		}
		public UnityEngine.Sprite GetComponentSprite(ComponentType type)
		{
			// The key is built from the enum name, so each component type maps to its own cache
			// entry.
			string key = "Sprites/GarageComponents/" + type.ToString();
			return IxvoZo.SpritesCache.Instance.GetItemWithKey(key);
		}
		public int GetComponentSkipCost(ComponentType componentType, ITeam team = null)
		{
			if (team == null)
				team = UserState.Instance.CurrentUser.Team;

			GarageToolbox toolbox = GarageToolbox.Instance;
			IGarageComponent garageComponent = team.Garage.GetComponent(componentType);
			// Skip cost is the remaining turns times the per-turn price; for example, 3 turns at
			// HCTurnSkip 5 gives 15, and a finished component gives 0.
			return garageComponent.RemainingDevelopmentTime * AppConfiguration.instance.HCTurnSkip; 
		}


		/// <summary>
		/// Returns the configured turn count for the component's current level; unlike the upgrade
		/// cost, there is no maximum-level check.
		/// </summary>
		public int GetComponentTimeToDevelop(ComponentType componentType, ITeam team = null)
		{
			if (team == null)
				team = UserState.Instance.CurrentUser.Team;

			GarageToolbox toolbox = GarageToolbox.Instance;

			IGarageComponent garageComponent = team.Garage.GetComponent(componentType);
			int level = garageComponent.Level;
		
			int valueForLevel = GarageDataConfigurator.Instance.GetTurns(team.Tier, componentType, garageComponent.Level);
			return valueForLevel;
		}

		/// <summary>
		/// NextLevel is always Level + 1, so level 2 yields texts ending in " 2" and " 3".
		/// Localisation keys are built from the enum name.
		/// </summary>
		public ComponentInfoVO GetComponentInfo(IGarageComponent component)
		{
			ComponentInfoVO data = new ComponentInfoVO(component.Type);
			data.Name = Translate.l("garage.comp." + component.Type.ToString());
			data.Level = Translate.l("Generic.Level") + " " + component.Level;
			data.NextLevel = Translate.l("Generic.Level") + " " + (component.Level + 1);
			data.Title = Translate.l("garage.title." + component.Type.ToString());
			data.Description = Translate.l("garage.descr." + component.Type.ToString());
			data.RoundsLeft = component.RemainingDevelopmentTime.ToString();
			data.Image = GetComponentSprite(component.Type);

			return data;
		}

		/// <summary>
		/// Picks the skill by position: it walks item.carSkills in enumeration order and takes the
		/// key at index (int)number. An index past the end leaves the skill as NONE. The tier
		/// always comes from the current user's team.
		/// </summary>
		public SkillBonusVO GetSkillBonus(IGarageComponent component, SkillNumber number)
		{
			SkillBonusVO data = new SkillBonusVO(component.Type, number);

				data.ShowUpgrade = true;

			GarageDataItem item = GarageDataConfigurator.Instance.GetDataItem(UserState.Instance.CurrentUser.Team.Tier, component.Type);
			int i = 0;
			var skill = CarSkillMap.NONE;
			foreach (KeyValuePair<CarSkillMap, float[]> pair in item.carSkills) {
				if (i == (int)number) {
					skill = pair.Key;
					break;
				}
				i++;
			}	
			data.Title = skill.ToString();
			// The fraction is scaled to a percentage with one decimal, so 0.125 becomes "12.5".
			data.Bonus = (GarageDataConfigurator.Instance.GetSkillPercentageIncrease(UserState.Instance.CurrentUser.Team.Tier, component.Type, component.Level, skill) *100f).ToString("n1");
			
			return data;

		}

		


		public int GetUpgradeDiscountValue(IEngineer engineer)
		{
			const int val = 0;
			return val;
		}

		/// <summary>
		/// Calls ResetLevel on the components that each area returns from GetComponents(true), area
		/// by area.
		/// </summary>
		public void ResetComponentsLevel(ITeam team)
		{
			ChampionshipLevel tier=(ChampionshipLevel)ChampionshipController.Instance.tier;
			IAreaOfDevelopment AODPower=team.Garage.GetAOD(SkillType.Power);
			IAreaOfDevelopment AODEfficiency=team.Garage.GetAOD(SkillType.Efficiency);
			IAreaOfDevelopment AODChassis=team.Garage.GetAOD(SkillType.Chassis);

				List<IGarageComponent> comp = AODPower.GetComponents(true);
				foreach (IGarageComponent c in comp) {
					c.ResetLevel();
				}
				List<IGarageComponent> comp2 = AODChassis.GetComponents(true);
				foreach (IGarageComponent c in comp2) {
					c.ResetLevel();
				}
				List<IGarageComponent> comp3 = AODEfficiency.GetComponents(true);
				foreach (IGarageComponent c in comp3) {
					c.ResetLevel();
				}

		}
		/// <summary>
		/// Any missing key throws KeyNotFoundException, and any name that does not match a
		/// ComponentType throws from Enum.Parse. Array order follows the JSON list order.
		/// </summary>
		public void InitData(string serializedData)
		{
			Dictionary<string, object> data = Json.Deserialize(serializedData) as Dictionary<string, object>;
			// JSON numbers arrive as long, so each value is unboxed as long and then narrowed to
			// int.
			List<long> lvlMults = ((List<object>)data[ATTR_COMPONENT_ENGINEER_LEVEL_MULTIPLIERS]).Select(s => (long)s).ToList();
			_componentEngineersLevelMultipliers = lvlMults.ConvertAll(i => (int)i).ToArray();


			List<string> components = ((List<object>)data[ATTR_POWER_COMPONENTS]).Select(s => (string)s).ToList();
			_powerComponentTypes = new ComponentType[components.Count];
			for (int i = 0; i < components.Count; i++)
				_powerComponentTypes[i] = (ComponentType)System.Enum.Parse(typeof(ComponentType), components[i]);
			components = ((List<object>)data[ATTR_CHASSIS_COMPONENTS]).Select(s => (string)s).ToList();
			_chassisComponentTypes = new ComponentType[components.Count];
			for (int i = 0; i < components.Count; i++)
				_chassisComponentTypes[i] = (ComponentType)System.Enum.Parse(typeof(ComponentType), components[i]);
			components = ((List<object>)data[ATTR_EFFICIENCY_COMPONENTS]).Select(s => (string)s).ToList();
			_efficiencyComponentTypes = new ComponentType[components.Count];
			for (int i = 0; i < components.Count; i++)
				_efficiencyComponentTypes[i] = (ComponentType)System.Enum.Parse(typeof(ComponentType), components[i]);

			// Same long-to-int unboxing as the multipliers; a direct (int) cast of the boxed long
			// would throw.
			_componentMaxLevel = (int)(long)data[ATTR_COMPONENT_MAX_LEVEL];

			// The as-string yields null for a non-string value, which makes Enum.Parse throw.
			_powerComponentTypeSpecial = (ComponentType)System.Enum.Parse(typeof(ComponentType), data[ATTR_POWER_COMPONENT_SPECIAL] as string);
			_chassisComponentTypeSpecial = (ComponentType)System.Enum.Parse(typeof(ComponentType), data[ATTR_CHASSIS_COMPONENT_SPECIAL] as string);
			_efficiencyComponentTypeSpecial = (ComponentType)System.Enum.Parse(typeof(ComponentType), data[ATTR_EFFICIENCY_COMPONENT_SPECIAL] as string);
		}

		/// <summary>
		/// Builds the new garage as JSON with an id and the array of serialized areas, then has the
		/// Garage constructor parse that text.
		/// </summary>
		public IGarage GenerateGarage()
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add(ATTR_ID, GenerateGarageId());
			data.Add(ATTR_AODS, GenerateGarageAODs());
			
			return new Garage(Json.Serialize(data));
		}

		public string GenerateGarageId()
		{
			// The id uses DateTime.Now's default string form, which depends on culture and has
			// one-second precision, so two garages generated in the same second get the same id.
			string id = "g_" + System.DateTime.Now;
			return id;
		}

		public string[] GenerateGarageAODs()
		{
			string[] strings = new string[_aodTypes.Length];
			for (int i = 0; i < strings.Length; i++)
				strings[i] = new AreaOfDevelopment(_aodTypes[i]).SerializedData;
			return strings;
		}

		/// <summary>
		/// Returns the stored array itself, so a caller that writes into it changes the toolbox's
		/// configuration. Any other SkillType throws.
		/// </summary>
		public ComponentType[] GetComponentTypesForArea(SkillType type)
		{
			ComponentType[] components;
			switch(type)
			{
				case SkillType.Power: components = PowerComponentTypes; break;
				case SkillType.Chassis: components = ChassisComponentTypes; break;
				case SkillType.Efficiency: components = EfficiencyComponentTypes; break;
				default: throw new GarageException("No components available for skill named " + type + ".");
			}

			return components;
		}

		public ComponentType GetSpecialComponentTypeForArea(SkillType type)
		{
			ComponentType component;
			switch(type)
			{
				case SkillType.Power: component = PowerComponentTypeSpecial; break;
				case SkillType.Chassis: component = ChassisComponentTypeSpecial; break;
				case SkillType.Efficiency: component = EfficiencyComponentTypeSpecial; break;
				default: throw new GarageException("No special component available for skill named " + type + ".");
			}

			return component;
		}

		public SkillType GetParentAODType(IGarageComponent component)
		{
			return GetParentAODType(component.Type);
		}

		/// <summary>
		/// Special types are checked first, then the power, chassis and efficiency lists in that
		/// order; the first match wins, so a type listed twice resolves to the earlier area.
		/// </summary>
		public SkillType GetParentAODType(ComponentType type)
		{
			// Special
			if (type == PowerComponentTypeSpecial)
				return SkillType.Power;
			else if (type == ChassisComponentTypeSpecial)
				return SkillType.Chassis;
			else if (type == EfficiencyComponentTypeSpecial)
				return SkillType.Efficiency;

			// Components
			foreach(ComponentType compType in PowerComponentTypes)
				if (compType == type)
					return SkillType.Power;
			foreach(ComponentType compType in ChassisComponentTypes)
				if (compType == type)
					return SkillType.Chassis;
			foreach(ComponentType compType in EfficiencyComponentTypes)
				if (compType == type)
					return SkillType.Efficiency;
			
			// Reached only when the type is in none of the configured lists.
			throw new GarageException("No Area of Development available for component named " + type + ".");
		}

		


				
	}
}
