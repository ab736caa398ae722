using IxvoZo.Serialize;
using System.Collections.Generic;
using PrineFen.Cars;
using System;
using IPMiniJSON;
using UnityEngine;

namespace PrineFen.Garage
{
	/// <summary>
	/// A tyre set that wears with distance driven. Subclasses set the wear rate per compound and
	/// the speed and reliability effects per weather.
	/// </summary>
	public abstract class Tyres: ISerializable, IGarageComponent
	{
		/// <summary>
		/// Set only by subclass constructors; while it is 0, UpdateWorn adds no wear at all.
		/// </summary>
		protected float _wornPerUnit;
		protected float _wornPerUnitModifier;
		protected bool _ignoreWetEffect;
		protected CompoundType _compound;
		/// <summary>
		/// Range is only an inspector hint. UpdateWorn clamps to TyresConfig.WORN_MAX instead, and
		/// SetWorn does not clamp.
		/// </summary>
		[UnityEngine.Range(0,100)]
		protected float _worn;
		protected float currDistance;
		/// <summary>
		/// Grows only once worn has reached WORN_MAX, and is clamped to OVERWORN_MAX.
		/// </summary>
		protected float _overWorn;

		/** 
		 * WEATHER:: RaceWeatherCondition stuff
		 */

		protected RaceWeatherCondition _raceWeatherCondition;
		protected int _level;

		protected abstract float WornWeather (float deltaDistance);

		public abstract void ApplyTyreEffect (ManagerialCar car);

		public abstract float GetTyreEffectOnReliability (ManagerialCar car);

		/// <summary>
		/// The level is read as long because MiniJSON returns integers as long, and the compound is
		/// read by its enum name. _wornPerUnit is left at 0 here.
		/// </summary>
		public Tyres(string serializedData, TyresConfig tyresConfig = null)
		{
			Dictionary<string, object> data = Json.Deserialize(serializedData) as Dictionary<string, object>;

			this._level = (int)(long) data[CarToolbox.ATTR_TYRELEVEL];
			this._compound = (CompoundType) (int)Enum.Parse(typeof(CompoundType), data[CarToolbox.ATTR_TYRECOMPOUND] as string);
			this._raceWeatherCondition = RaceWeatherCondition.DryRace;

			this._worn = 0.0f;
			this._overWorn = 0.0f;
		}

		public Tyres(CompoundType compound, int startingLevel = 1, TyresConfig tyresConfig = null)
		{
			this._level = startingLevel;
			this._compound = compound;
			this._raceWeatherCondition = RaceWeatherCondition.DryRace;

			this._worn = 0.0f;
			this._overWorn = 0.0f;
		}

		public ComponentType Type
		{
			get{ return ComponentType.Tyres; }
		}

		public float WornPerUnit{
			get{ return _wornPerUnit; }
		}

		/**
		 * The modifier is describing a penalty to the Worn Quantity, a great token which applies depends on the driving behavior.
		 * For example, we can put the worn per unit value on high if the driver is braking/accelerating too hard
		 */ 
		public float WornPerUnitModifier {
			get{ return this._wornPerUnitModifier; }
			set{ this._wornPerUnitModifier = value; }
		}

		/**
		 * We want sometimes to ignore the wet effect on the performance in clear conditions
		 */ 
		public bool IgnoreWetEffect {
			get{ return this._ignoreWetEffect; }
			set{ this._ignoreWetEffect = value; }
		}

		public CompoundType compound      { 
			get { return _compound; }
		}

		public float worn               { 
			get { return _worn; }
			protected set{ _worn = value; }
		}

		// In case the tyres are over the allowed amount of wear.
		public float OverWorn {
			get{ return this._overWorn; }
		}

		private float WornDriver (DriverBehavior driver, float deltaDistance)
		{
			return driver.GetDriverBehaviorWorn(this) * deltaDistance;
		}

		/**
		 * When this function meets, the modifier should be set on 0
		 */
		private float ApplyModifier(float deltaDistance)
		{
			// The extra wear is a fraction of the base rate: rate 0.05, modifier 0.5 and distance
			// 10 add 0.25.
			float modifierBonus = deltaDistance * (this._wornPerUnit * this._wornPerUnitModifier);

			// The modifier is used once, so it must be set again before each update that should
			// carry it.
			this._wornPerUnitModifier = 0.0f;

			return modifierBonus;
		}

		/// <summary>
		/// Adds weather, driver and modifier wear in turn, clamping to 0..WORN_MAX after each, so a
		/// negative delta cannot take worn below 0.
		/// </summary>
		protected float UpdateWorn (float deltaDistance, DriverBehavior driver)
		{
			if (this._wornPerUnit != 0.0f) {
				// The worn from weather condition
				worn = Mathf.Clamp(worn + WornWeather(deltaDistance), 0.0f, TyresConfig.Instance.WORN_MAX);

				// The worn from driver behavior
				worn = Mathf.Clamp(worn + WornDriver(driver, deltaDistance), 0.0f, TyresConfig.Instance.WORN_MAX);

				// The modifier worn
				worn = Mathf.Clamp(worn + ApplyModifier(deltaDistance), 0.0f, TyresConfig.Instance.WORN_MAX);
            }

            // Over-wear builds up only on updates that end with worn at WORN_MAX; the same three
            // sources are added again, clamped to OVERWORN_MAX.
            if (worn >= TyresConfig.Instance.WORN_MAX && this._wornPerUnit != 0.0f) {
                _overWorn = Mathf.Clamp(_overWorn += WornWeather(deltaDistance), 0.0f, TyresConfig.Instance.OVERWORN_MAX);

				// The worn from driver behavior
                _overWorn = Mathf.Clamp(_overWorn += WornDriver(driver, deltaDistance), 0.0f, TyresConfig.Instance.OVERWORN_MAX);

				// The modifier worn
				_overWorn = Mathf.Clamp(_overWorn += ApplyModifier(deltaDistance), 0.0f, TyresConfig.Instance.OVERWORN_MAX);
			}
			return this.worn;
		}

		/// <summary>
		/// Applies at most one penalty: full over-wear wins over partial wear, which wins over the
		/// wet flag. Returns true only when the wet flag was used up, so the rain is to be ignored.
		/// </summary>
		protected bool _ApplyPerformanceOverWorn(ManagerialCar car)
		{
			// Over worn Punishment
			if (this._overWorn >= TyresConfig.Instance.OVERWORN_MAX) {
				car.maxSpeed -= car.maxSpeed * TyresConfig.Instance.CAPPED_SPEED_ON_OVER_WORN;
				car.acc -= car.acc * TyresConfig.Instance.CAPPED_SPEED_ON_OVER_WORN;
				car.minSpeed -= car.minSpeed * TyresConfig.Instance.CAPPED_SPEED_ON_OVER_WORN;
				return false;
			}
			// Worn Punishment
			else if (this.worn >= TyresConfig.Instance.WORN_UP_PERFORMANCE) {
				// The penalty scales linearly from WORN_UP_PERFORMANCE to WORN_MAX. With the
				// defaults 75 and 100, worn 90 gives perc 0.6 and a cut of 0.2 × 0.6 = 12%.
				float perc = (worn - TyresConfig.Instance.WORN_UP_PERFORMANCE) / (TyresConfig.Instance.WORN_MAX - TyresConfig.Instance.WORN_UP_PERFORMANCE);
				car.maxSpeed -= car.maxSpeed * TyresConfig.Instance.CAPPED_SPEED_ON_WORN * perc;
				car.acc -= car.acc * TyresConfig.Instance.CAPPED_SPEED_ON_WORN * perc;
                car.minSpeed -= car.minSpeed * TyresConfig.Instance.CAPPED_SPEED_ON_WORN * perc;
				return false;
			}
			// Wet Punishment
			// This checks if we use the effect. but if we ignore it, we return false and put it back to false.
			// Actually, just could make a normal piece of code and it would work, but this one look way clearer that we can't
			// know how it works. *important to mention that this is used for the User to avoid to Puncture his own tyre.
			// So, any user selecting the Set in the team model, will have for free always the set in the condition that he's
			// using it.
            else if (_ignoreWetEffect) {
				// The flag is cleared once used, and only when neither wear branch fired.
				this._ignoreWetEffect = false;
				return true;
			}
			return false;
		}

		public void SetWorn (float worn)
		{
			this._worn = worn;
		}

		/// <summary>
		/// Sets both values to their maxima, so the next ApplyTyreEffect takes the full over-wear
		/// penalty.
		/// </summary>
		public void Puncture ()
		{
			this._worn = TyresConfig.Instance.WORN_MAX;
			this._overWorn = TyresConfig.Instance.OVERWORN_MAX;
		}

		/** START THE RACE
		 * Once the race starts, the bike stats has to be reloaded, and the current conditions updated
		 */
		public void StartToUse(RaceWeatherCondition currWheatherCondition)
		{
			// Resets wear and distance; after this, UpdateJourney measures from 0.
			this.raceWeatherCondition = currWheatherCondition;
			this.worn = 0.0f;
			this.currDistance = 0.0f;
			this._overWorn = 0.0f;
		}

		/** UPDATE
		 * As time goes, the Car tires containing this item needs to worn out.
		 * We have the distance travelled on the track update, because of that we have to consider how much the tyre worn
		 * is in that amount of distance.
		 */
        public float UpdateJourney (float distanceFromStart, RaceWeatherCondition condition, DriverBehavior driver)
		{
			this.raceWeatherCondition = condition;
			// distanceFromStart is cumulative, and only the part since the previous call adds
			// wear. A smaller value than last time gives a negative delta.
			float deltaDistance = distanceFromStart - this.currDistance;
			this.currDistance = distanceFromStart;

			// Worn Stage
			this.UpdateWorn (deltaDistance, driver);

			return this.worn;
		}

        /*
		 * Protected accessors
		 */
		protected RaceWeatherCondition raceWeatherCondition { 
            get { return _raceWeatherCondition; }
            set { _raceWeatherCondition = value; }
        }

        public int Level { get { return _level; } }

        /// <summary>
        /// Tyres have no upgrade, development or skill effects: these members do nothing and return
        /// fixed values, and Status is always Installed.
        /// </summary>
        public bool Upgrade() { return false; }

        public bool Install()
        {
            return false;
        }

		public void ForceLevel(int level)
		{

		}

        public void ResetLevel()
        {
        }

        public void ApplyComponentToCarSkills(ICar car)
        {

        }

        public void DecreaseDevelopmentTime(bool setToZero = false) {

        }

        public int RemainingDevelopmentTime
        {
            get { return 0; }
        }

        public ComponentStatus Status {
            get { return ComponentStatus.Installed; }
        }

		public string SerializedData
		{
			get {
				Dictionary<string, object> data = new Dictionary<string, object>();
				
				// Only level and compound are written; wear and weather state are not saved.
				data.Add(CarToolbox.ATTR_TYRELEVEL, this.Level);
				data.Add(CarToolbox.ATTR_TYRECOMPOUND, this.compound);
				
				return Json.Serialize(data);
			}
		}
    }
}
