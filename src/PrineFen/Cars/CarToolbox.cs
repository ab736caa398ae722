/*
 * Keeps one car per championship level and builds team cars from garage state. InitData creates
 * the level map, either from a list or from a JSON object whose cars array holds serialized car
 * strings. It must run before AddCar or GetCar, because both use that map. GetUpgradedCar clones
 * the base car for the current championship tier and lets the components of the power, chassis and
 * efficiency areas modify the clone. GetUpgradedCarPreview does the same on a cloned team after
 * upgrading one component, and GetCarData summarises component levels across the same three areas.
 */
using System.Collections.Generic;
using PrineFen;
using PrineFen.Cars;
using IPMiniJSON;
using IxvoZo;

namespace PrineFen.Cars
{
    public class CarToolbox : InstantiatedSingleton<CarToolbox>
    {
        /// <summary>
        /// Keys used in serialized car and tyre data; Tyres reads and writes tyreLevel and
        /// tyreCompound through them.
        /// </summary>
        public const string ATTR_TYPE = "type";
        public const string ATTR_COMPONENTS = "components";
        public const string ATTR_MAXSPEED = "maxSpeed";
		public const string ATTR_ACCELERATION = "acceleration";
		public const string ATTR_GRIP = "grip";
		public const string ATTR_RELIABILITY = "reliability";
		public const string ATTR_BREAKING = "breaking";
		public const string ATTR_PITSTOPTIME = "pitStopTime";
		public const string ATTR_TYREWEAR = "tyreWear";
		public const string ATTR_BASE_VALUE = "baseValue";
		public const string ATTR_CURR_VALUE = "currValue";
		public const string ATTR_MAX_VALUE = "maxValue";
		public const string ATTR_CHAMPIONSHIP_LEVEL = "champioshipLevel";
		public const string ATTR_CARS = "cars";
		public const string ATTR_TYRELEVEL = "tyreLevel";
		public const string ATTR_TYRECOMPOUND = "tyreCompound";
		/// <summary>
		/// One car per championship level. Each InitData call creates a new map, so re-initialising
		/// drops the earlier cars.
		/// </summary>
		private Dictionary<Teams.ChampionshipLevel, ICar> _cars;
        public CarToolbox()
        {

        }

        /// <summary>
        /// A duplicate level in the list makes AddCar throw partway through, and the cars added
        /// before it stay in the map.
        /// </summary>
        public void InitData(List<ICar> cars)
        {
            this._cars = new Dictionary<Teams.ChampionshipLevel, ICar>();
            foreach (ICar car in cars)
            {
                this.AddCar(car);
            }
        }

		/// <summary>
		/// Expects a JSON object whose cars array holds strings, each passed to the Car string
		/// constructor. A missing cars key throws KeyNotFoundException, and a non-string entry
		/// fails the cast.
		/// </summary>
		public void InitData(string serializedData)
		{
			Dictionary<string, object> data = Json.Deserialize(serializedData) as Dictionary<string, object>;

			this._cars = new Dictionary<Teams.ChampionshipLevel, ICar>();


			List<object> cars = (List<object>)data [ATTR_CARS];

			foreach (object car in cars)
			{
				this.AddCar(new Car((string)car));
			}
		}

        /// <summary>
        /// Levels are unique: a second car for a level throws CarException instead of replacing the
        /// first.
        /// </summary>
        public void AddCar(ICar car)
        {
            if(!_cars.ContainsKey(car.level))            
            { 
                _cars.Add(car.level, car);
            }
            else
            {
                throw new TalleTix.CarException(car.level + " already exists");
            }
        }
        /// <summary>
        /// Throws rather than returning null when no car was added for the level.
        /// </summary>
        public ICar GetCar(Teams.ChampionshipLevel level)
        {
            ICar value;
            if(_cars.TryGetValue(level, out value))
            {
                return value;
            }
            throw new TalleTix.CarException("Car for level named " + level + " not found.");
        }

        public ICar GetUpgradedCar(Teams.ITeam team)
        {
            // The level comes from the current championship tier, cast to ChampionshipLevel, not
            // from the team itself.
            Teams.ChampionshipLevel teamLevel = (Teams.ChampionshipLevel)ChampionshipController.Instance.tier;

            Garage.IAreaOfDevelopment power = team.Garage.GetAOD(TeamMembers.SkillType.Power);
            Garage.IAreaOfDevelopment efficiency = team.Garage.GetAOD(TeamMembers.SkillType.Efficiency);
            Garage.IAreaOfDevelopment chassis = team.Garage.GetAOD(TeamMembers.SkillType.Chassis);
            
            ICar baseCar = CarsChampionshipConfigurations.Instance.GetBaseCarFromTier(teamLevel);
            
            // Component effects go onto the result of Clone, not onto baseCar as the configuration
            // returned it.
            ICar upgradedCar = baseCar.Clone();
            
            // Areas are applied in the order power, chassis, efficiency, and GetComponents gets
            // true in each of them, as in the preview and GetCarData.
            List<Garage.IGarageComponent> components = power.GetComponents(true);
            foreach(Garage.IGarageComponent c in components)
            {
                c.ApplyComponentToCarSkills(upgradedCar);
            }

            List<Garage.IGarageComponent> compChassis = chassis.GetComponents(true);
            foreach(Garage.IGarageComponent c in compChassis)
            {
                c.ApplyComponentToCarSkills(upgradedCar);
            }
            
            List<Garage.IGarageComponent> compEfficiency = efficiency.GetComponents(true);
            foreach(Garage.IGarageComponent c in compEfficiency)
            {
                c.ApplyComponentToCarSkills(upgradedCar);
            }

            return upgradedCar;
        }


        /// <summary>
        /// Mirrors GetUpgradedCar, but works on team.Clone() with one component already upgraded.
        /// The team passed in is not given to any changing call here.
        /// </summary>
        public ICar GetUpgradedCarPreview(Teams.ITeam team, Garage.ComponentType componentType)
        {
            Teams.ITeam cloneTeam = team.Clone();
            
            Garage.IGarageComponent component = cloneTeam.Garage.GetComponent(componentType);
            // Upgrade, then clear the remaining development time, then Install, so the preview
            // reflects the finished upgrade rather than one still in development.
            component.Upgrade();
            component.DecreaseDevelopmentTime(true);
            component.Install();

            Teams.ChampionshipLevel teamLevel = (Teams.ChampionshipLevel)ChampionshipController.Instance.tier;
            
            Garage.IAreaOfDevelopment power = cloneTeam.Garage.GetAOD(TeamMembers.SkillType.Power);
            Garage.IAreaOfDevelopment efficiency = cloneTeam.Garage.GetAOD(TeamMembers.SkillType.Efficiency);
            Garage.IAreaOfDevelopment chassis = cloneTeam.Garage.GetAOD(TeamMembers.SkillType.Chassis);

            ICar baseCar = CarsChampionshipConfigurations.Instance.GetBaseCarFromTier(teamLevel);
            
            ICar upgradedCar = baseCar.Clone();
            
            List<Garage.IGarageComponent> components = power.GetComponents(true);
            foreach(Garage.IGarageComponent c in components)
            {
                c.ApplyComponentToCarSkills(upgradedCar);
            }
            
            List<Garage.IGarageComponent> compChassis = chassis.GetComponents(true);
            foreach(Garage.IGarageComponent c in compChassis)
            {
                c.ApplyComponentToCarSkills(upgradedCar);
            }
            
            List<Garage.IGarageComponent> compEfficiency = efficiency.GetComponents(true);
            foreach(Garage.IGarageComponent c in compEfficiency)
            {
                c.ApplyComponentToCarSkills(upgradedCar);
            }
            
            return upgradedCar;
        }

        /// <summary>
        /// Takes the max, min, sum and count of component levels over the power, chassis and
        /// efficiency areas. Example: levels 2, 3 and 7 give max 7, min 2 and average 12/3 = 4.0.
        /// </summary>
        public CarData GetCarData(Teams.ITeam team)
        {
            // minV starts at 999 so that the first component's level replaces it; maxV starts at
            // 0.
            int maxV = 0, minV = 999, total = 0, counter = 0;
            Garage.IAreaOfDevelopment power = team.Garage.GetAOD(TeamMembers.SkillType.Power);
            Garage.IAreaOfDevelopment efficiency = team.Garage.GetAOD(TeamMembers.SkillType.Efficiency);
            Garage.IAreaOfDevelopment chassis = team.Garage.GetAOD(TeamMembers.SkillType.Chassis);
            
            
            List<Garage.IGarageComponent> components = power.GetComponents(true);
            foreach(Garage.IGarageComponent c in components)
            {   
                if(c.Level > maxV)
                {
                    maxV = c.Level;
                }

                if(c.Level < minV)
                {
                    minV = c.Level;
                }

                total += c.Level;
                counter ++;
            }
            
            List<Garage.IGarageComponent> compChassis = chassis.GetComponents(true);
            foreach(Garage.IGarageComponent c in compChassis)
            {    
                if(c.Level > maxV)
                {
                    maxV = c.Level;
                }
                
                if(c.Level < minV)
                {
                    minV = c.Level;
                }

                total += c.Level;
                counter ++;
            }
            
            List<Garage.IGarageComponent> compEfficiency = efficiency.GetComponents(true);
            foreach(Garage.IGarageComponent c in compEfficiency)
            {   
                if(c.Level > maxV)
                {
                    maxV = c.Level;
                }
                
                if(c.Level < minV)
                {
                    minV = c.Level;
                }
                
                total += c.Level;
                counter ++;
            }

            // Both values are cast to float before dividing so the average keeps its fraction:
            // total 10 over 4 components gives 2.5, not 2.
            CarData carData = new CarData{avgComponentLevel = ((float)total/(float)counter), maxComponentLevel=maxV, minComponentLevel=minV};

            return carData;
        }
    }
}
