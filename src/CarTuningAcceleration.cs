using UnityEngine;

/// <summary>
/// Power delivery for acceleration: the car picks up speed sooner and tops out lower.
/// </summary>
public class CarTuningAcceleration : CarTuning
{
    private const float ACC_BONUS = 0.1f;
    private const float MAX_SPEED_MALUS = 0.05f;

    public CarTuningAcceleration () : base(CarTuningType.ACCELERATION)
    {
    }

    /// <summary>
    /// Example: acc 20 becomes 22 and maxSpeed 200 becomes 190.
    /// </summary>
    public override void ApplyTuning (CarTuningInput input)
    {
        input.car.acc += input.car.acc * ACC_BONUS;
        input.car.maxSpeed -= input.car.maxSpeed * MAX_SPEED_MALUS;
    }
}
