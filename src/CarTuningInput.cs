using UnityEngine;

/// <summary>
/// Carries the car whose stats ApplyTuning edits in place.
/// </summary>
public class CarTuningInput {
    public ManagerialCar car;

    public CarTuningInput(ManagerialCar c)
    {
        this.car = c;
    }
}
