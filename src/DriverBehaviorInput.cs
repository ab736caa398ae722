/*
 * Carries the car that ApplyBehavior changes in place.
 */
using UnityEngine;


public class DriverBehaviorInput {
    public ManagerialCar car;

    public DriverBehaviorInput(ManagerialCar c) 
    {
        this.car = c;
    }
}
