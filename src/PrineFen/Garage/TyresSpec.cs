/*
 * A designer-edited wear amplifier for one compound under one weather condition, read through
 * TyresConfig.GetWornAmp.
 */
using IxvoZo.Serialize;

namespace PrineFen.Garage
{
	[System.Serializable]
	public class TyresSpec
	{
		public RaceWeatherCondition weatherCondition;
		public CompoundType compound;
		public float wornAmp;
		
		public TyresSpec(RaceWeatherCondition weatherCondition, CompoundType compound, float wornAmp)
		{
			this.weatherCondition = weatherCondition;
			this.compound = compound;
			this.wornAmp = wornAmp;
		}
	}
}
