using UnityEngine;
using PrineFen.Garage;

/// <summary>
/// guasta il motore
/// </summary>
public class EngineFailureEffect:IRaceEventEffect {
	/// <summary>
	/// Retires the car outright, with no partial degradation.
	/// </summary>
	public ManagerialCar ApplyEffect(ManagerialCar c){
		c.Retire();
		return c;
	}
}
