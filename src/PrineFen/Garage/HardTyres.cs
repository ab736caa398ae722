/*
 * Hard compound tyres. The wear rate per unit distance is scaled by the compound's configured
 * factor and amplified by the weather, and performance penalties grow with rain. These penalties
 * stack after any wear penalty from the base class. Only a used-up wet flag switches the weather
 * row to dry.
 */
using IxvoZo.Serialize;
using PrineFen.Cars;

namespace PrineFen.Garage
{
    public class HardTyres: Tyres
    {
        public HardTyres(float wornPerUnit): base(CompoundType.Hard)
        {
            float tyreM = TyresConfig.Instance.GetTyresFactor (CompoundType.Hard);
            // Example: a base rate of 0.05 with a configured factor of 2 is stored as 0.1.
            this._wornPerUnit = wornPerUnit * tyreM;
        }
        
        protected override float WornWeather (float deltaDistance)
        {
            float wheatherFactor = TyresConfig.Instance.GetWornAmp (CompoundType.Hard, raceWeatherCondition);

            // Wear for a step is distance × rate × (1 + amp); a rate of 0.1, amp 0.5 and 10 units
            // give 1.5.
            return deltaDistance * (this._wornPerUnit + wheatherFactor * this._wornPerUnit);
        }

        public override void ApplyTyreEffect (ManagerialCar car)
        {
            // Apply Performance over worn; it tells whether the rain is ignored.
            bool ignoreWet = this._ApplyPerformanceOverWorn (car);

            // When the wet flag was used up, the dry row applies even in rain. Heavy rain cuts a
            // max speed of 100 to 65.
            switch (ignoreWet ? RaceWeatherCondition.DryRace : this.raceWeatherCondition) {
            case RaceWeatherCondition.HeavyRain:
                car.maxSpeed -= car.maxSpeed * 0.35f;
                car.acc -= car.acc * 0.35f;
                car.minSpeed -= car.minSpeed * 0.40f;
                break;
            case RaceWeatherCondition.LightRain:
                car.maxSpeed -= car.maxSpeed * 0.16f;
                car.acc -= car.acc * 0.16f;
                car.minSpeed -= car.minSpeed * 0.22f;
                break;
            case RaceWeatherCondition.DryRace:
            default:
                car.maxSpeed -= car.maxSpeed * 0.06f;
                car.acc -= car.acc * 0.06f;
                car.minSpeed -= car.minSpeed * 0.07f;
                break;
            }
        }

		public override float GetTyreEffectOnReliability (ManagerialCar car)
		{
			// Only heavy rain lowers reliability, by 15% of its current value.
			switch (this.raceWeatherCondition) {
			case RaceWeatherCondition.HeavyRain:
					return car.GarageCar.reliability.currValue * -0.15f;
            case RaceWeatherCondition.DryRace:
            case RaceWeatherCondition.LightRain:
            default:
                return 0.0f;
			}
		}
    }
}
