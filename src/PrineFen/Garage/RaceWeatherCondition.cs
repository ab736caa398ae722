/*
 * Race weather options: dry, light rain or heavy rain.
 */
namespace PrineFen.Garage
{
	public enum RaceWeatherCondition
	{
		DryRace,
		LightRain,
		HeavyRain
	}
}
