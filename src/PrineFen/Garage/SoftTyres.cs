/*
 * Soft compound tyres: the wear rate is scaled by the compound factor and weather amplifier as for
 * the other compounds. Unlike Hard, Medium and Wet, the dry row leaves speed and acceleration
 * unchanged, so only rain or the base-class wear penalty slows the car.
 */
using IxvoZo.Serialize;
using PrineFen.Cars;

namespace PrineFen.Garage
{
    public class SoftTyres: Tyres
    {
        public SoftTyres(float wornPerUnit): base(CompoundType.Soft)
        {
            float tyreM = TyresConfig.Instance.GetTyresFactor (CompoundType.Soft);
            // Example: a base rate of 0.05 with a configured factor of 3 is stored as 0.15.
            this._wornPerUnit = wornPerUnit * tyreM;
        }
        
        protected override float WornWeather (float deltaDistance)
        {
            float wheatherFactor = TyresConfig.Instance.GetWornAmp (CompoundType.Soft, raceWeatherCondition);    

            // Per step: distance × rate × (1 + amp); with amp 0 the weather adds nothing beyond
            // the base rate.
            return deltaDistance * (this._wornPerUnit + wheatherFactor * this._wornPerUnit);
        }

        public override void ApplyTyreEffect (ManagerialCar car)
        {
            // Apply Performance over worn; it tells whether the rain is ignored.
            bool ignoreWet = this._ApplyPerformanceOverWorn (car);

            // In light rain a max speed of 100 drops to 89. In a dry race, or when the wet flag
            // was used up, the car is left as it is.
            switch (ignoreWet ? RaceWeatherCondition.DryRace : this.raceWeatherCondition) {
            case RaceWeatherCondition.HeavyRain:
                car.maxSpeed -= car.maxSpeed * 0.35f;
                car.acc -= car.acc * 0.35f;
                car.minSpeed -= car.minSpeed * 0.40f;
                break;
            case RaceWeatherCondition.LightRain:
                car.maxSpeed -= car.maxSpeed * 0.11f;
                car.acc -= car.acc * 0.11f;
                car.minSpeed -= car.minSpeed * 0.15f;
                break;
            case RaceWeatherCondition.DryRace:
            default:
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
