/*
 * Builds a tyre object for a compound, deriving its base wear rate from the tyreWear value of the
 * team's upgraded car.
 */
using DradeVio.Teams;
using PrineFen.Teams;
using PrineFen.Cars;
using IxvoZo;

namespace PrineFen.Garage
{
	public class TyresFactory
	{
		public TyresFactory()
		{
		}

		public static Tyres Make(CompoundType type)
		{
			// Uses the current user's team.
			return Make (type, InstantiatedSingleton<UserState> .Instance.CurrentUser.Team);
		}

        public static Tyres Make (CompoundType type, ITeam team)
		{
			ICar currCar = InstantiatedSingleton<TeamsController> .Instance.GetUpgradedCar (team);

			switch( type )
			{
			case CompoundType.FullWet:
                    // A tyreWear currValue of 50 becomes a base rate of 0.05, which the subclass
                    // then scales by its factor.
                    return new WetTyres (currCar.tyreWear.currValue/1000f);
			case CompoundType.Hard:
                    return new HardTyres (currCar.tyreWear.currValue/1000f);
			case CompoundType.Medium:
                    return new MediumTyres (currCar.tyreWear.currValue/1000f);
			case CompoundType.Soft:
			// Any compound not listed falls back to soft tyres.
			default:
                    return new SoftTyres (currCar.tyreWear.currValue/1000f);
			}
		}
	}
}
