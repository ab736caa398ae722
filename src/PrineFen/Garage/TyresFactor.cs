/*
 * Designer-editable wear factor for a compound; TyresConfig keeps the first entry per compound.
 */
using PrineFen.Teams;

namespace PrineFen.Garage
{
	[System.Serializable]
	public class TyresFactor
	{
		public CompoundType compound;
		public float wornFactor;
		
		public TyresFactor(CompoundType compound, float wornFactor)
		{
			this.compound = compound;
			this.wornFactor = wornFactor;
		}
	}
}
