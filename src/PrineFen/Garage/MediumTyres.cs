/*
 * Medium compound tyres. The wear rate comes from the compound factor and the weather amplifier,
 * as for the other compounds. Rain penalties lie between Hard and Soft in light rain, and the dry
 * penalty is half of Hard's. The penalties apply after the base-class wear check, and the dry row
 * is used when the wet flag was used up.
 */
using IxvoZo.Serialize;
using PrineFen.Cars;

namespace PrineFen.Garage
{
    public class MediumTyres: Tyres
    {
        public MediumTyres(float wornPerUnit): base(CompoundType.Medium)
        {
            float tyreM = TyresConfig.Instance.GetTyresFactor (CompoundType.Medium);
            // Example: a base rate of 0.04 with a configured factor of 1.5 is stored as 0.06.
            this._wornPerUnit = wornPerUnit * tyreM;
        }
        
        protected override float WornWeather (float deltaDistance)
        {
            float wheatherFactor = TyresConfig.Instance.GetWornAmp (CompoundType.Medium, raceWeatherCondition);

            // Per step: distance × rate × (1 + amp). With rate 0.06, amp 1 and 20 units, the step
            // adds 2.4 wear.
            return deltaDistance * (this._wornPerUnit + wheatherFactor * this._wornPerUnit);
        }

        public override void ApplyTyreEffect (ManagerialCar car)
        {
            // Apply Performance over worn; it tells whether the rain is ignored.
            bool ignoreWet = this._ApplyPerformanceOverWorn (car);

            // Light rain cuts max speed and acceleration by 14% and min speed by 19%, so a min
            // speed of 50 becomes 40.5.
            switch (ignoreWet ? RaceWeatherCondition.DryRace : this.raceWeatherCondition) {
            case RaceWeatherCondition.HeavyRain:
                car.maxSpeed -= car.maxSpeed * 0.35f;
                car.acc -= car.acc * 0.35f;
                car.minSpeed -= car.minSpeed * 0.40f;
                break;
            case RaceWeatherCondition.LightRain:
                car.maxSpeed -= car.maxSpeed * 0.14f;
                car.acc -= car.acc * 0.14f;
                car.minSpeed -= car.minSpeed * 0.19f;
                break;
            case RaceWeatherCondition.DryRace:
            default:
                car.maxSpeed -= car.maxSpeed * 0.03f;
                car.acc -= car.acc * 0.03f;
                car.minSpeed -= car.minSpeed * 0.04f;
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
