/*
 * Halves the car's maximum speed, acceleration and minimum speed and returns the same car;
 * applying it again halves them again.
 */
using UnityEngine;
using PrineFen.Garage;

/// <summary>
/// guasta la gearbox
/// </summary>
public class GearboxIssueEffect:IRaceEventEffect {
	public ManagerialCar ApplyEffect(ManagerialCar c){
		c.maxSpeed = c.maxSpeed*0.5F;
		c.acc = c.acc * 0.5F;
		c.minSpeed = c.minSpeed * 0.5F;
		return c;
	}
}
