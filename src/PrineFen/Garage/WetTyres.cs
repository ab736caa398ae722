/*
 * Full wet tyres. They take the heaviest penalty in the dry and a small one in rain. Unlike the
 * other compounds, ApplyTyreEffect always applies the current weather's row, whatever the wet flag
 * says. Reliability drops only in dry races.
 */
using IxvoZo.Serialize;
using PrineFen.Cars;

namespace PrineFen.Garage
{
	public class WetTyres: Tyres
	{
		public WetTyres(float wornPerUnit): base(CompoundType.FullWet)
		{
			float tyreM = TyresConfig.Instance.GetTyresFactor (CompoundType.FullWet);

			// Example: a base rate of 0.05 with a configured factor of 0.5 is stored as 0.025.
			this._wornPerUnit = wornPerUnit * tyreM;
		}
		
		protected override float WornWeather (float deltaDistance)
		{
			float wheatherFactor = TyresConfig.Instance.GetWornAmp (CompoundType.FullWet, raceWeatherCondition);	

			return deltaDistance * (this._wornPerUnit + wheatherFactor * this._wornPerUnit);
		}

        public override void ApplyTyreEffect (ManagerialCar car)
        {
            // Apply Performance over worn:
            this._ApplyPerformanceOverWorn (car);

            switch (this.raceWeatherCondition) {
            case RaceWeatherCondition.HeavyRain:
                car.maxSpeed -= car.maxSpeed * 0.09f;
                car.acc -= car.acc * 0.09f;
                car.minSpeed -= car.minSpeed * 0.10f;
                break;
            case RaceWeatherCondition.LightRain:
                car.maxSpeed -= car.maxSpeed * 0.07f;
                car.acc -= car.acc * 0.07f;
                car.minSpeed -= car.minSpeed * 0.08f;
                break;
            case RaceWeatherCondition.DryRace:
            default:
                // A dry race cuts all three stats by 40%, so a max speed of 100 becomes 60.
                car.maxSpeed -= car.maxSpeed * 0.4f;
                car.acc -= car.acc * 0.4f;
                car.minSpeed -= car.minSpeed * 0.40f;
                break;
            }
        }

        public override float GetTyreEffectOnReliability (ManagerialCar car)
		{
			// A dry race lowers reliability by 10% of its current value; light and heavy rain
			// leave it unchanged.
			switch (this.raceWeatherCondition) {
			case RaceWeatherCondition.DryRace:
					return car.GarageCar.reliability.currValue * -0.1f;
			case RaceWeatherCondition.LightRain:
					
			case RaceWeatherCondition.HeavyRain:
			default:
					return 0.0f;
			}
		}
	}
}
