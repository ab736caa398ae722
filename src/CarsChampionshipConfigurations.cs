/*
 * Loads one configuration asset from Resources on first access and builds the base car for a
 * championship tier from it. Each tier's stats come from a serialized list of CarsTierMapping
 * rows. The car's current value comes from the row for the given level, and its cap comes from the
 * row for the next level.
 */
using UnityEngine;
using System.Collections.Generic;
using PrineFen.Teams;
using PrineFen.Cars;
using PrineFen.TeamMembers;
using System;

public class CarsChampionshipConfigurations : ScriptableObject {

	private static CarsChampionshipConfigurations singleton = null;
	public static CarsChampionshipConfigurations Instance {
		get {
			if (singleton == null) {
				// Loaded once on the first read of Instance and then cached in the static field.
				singleton = Resources.Load<CarsChampionshipConfigurations> ("Configuration/CarsChampionshipConfigurations");
				singleton.Init ();

				if (singleton == null) {
					Debug.LogError ("CarsChampionshipConfigurations not exists!");
				}
			}

			return singleton;
		}
	}

	/// <summary>
	/// One row per ChampionshipLevel, looked up by level; List.Find returns the first match if a
	/// level appears twice.
	/// </summary>
	public List<CarsTierMapping> baseCars;
    //contribution factor of driver release for performance in %
   //This value shouldn't be > 20-25
    public float driverRelContribute = 6.0f;
    
    //percentage of performance granted in relation to team tier
   public float carGrantedPerf = 0.9f;

    public void Init() {
	}

	public ICar GetBaseCarFromTier(ChampionshipLevel l) {

		int c = (int)l;

		// The cap stats come from the next enum value, e.g. level 2 reads its ceilings from the
		// level 3 row.
		ChampionshipLevel maxL = (ChampionshipLevel) (c + 1);

		CarsTierMapping ctm = baseCars.Find (ctma => ctma.level == l);
		CarsTierMapping maxCtm = baseCars.Find (ctma => ctma.level == maxL);
		// Each stat gets the tier value twice, then the next tier's value as its upper bound.
		return new Car(l, new MaxSpeed(ctm.maxSpeed, ctm.maxSpeed, maxCtm.maxSpeed), new Acceleration (ctm.acceleration, ctm.acceleration, maxCtm.acceleration), new Grip (ctm.grip, ctm.grip, maxCtm.grip), new Reliability (ctm.reliability, ctm.reliability, maxCtm.reliability), new Breaking (ctm.breaking, ctm.breaking, maxCtm.breaking), new PitStopTime (ctm.pitStopTime, ctm.pitStopTime, maxCtm.pitStopTime), new TyreWear (ctm.tyreWear, ctm.tyreWear, maxCtm.tyreWear));
	}


}

/// <summary>
/// One tier's base car stats, serializable so the list can be edited on the asset in the inspector.
/// </summary>
[Serializable]
public class CarsTierMapping {
	public ChampionshipLevel level;
	public float maxSpeed;
	public float acceleration;
	public float grip;
	public int reliability;
	public float breaking;
	public float pitStopTime;
	public float tyreWear;
}
