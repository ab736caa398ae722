using UnityEngine;

/// <summary>
/// High-downforce wings: faster through the corners, slower on the straights.
/// </summary>
public class CarTuningHighDownforce : CarTuning
{
    private const float MIN_SPEED_BONUS = 0.05f;
    private const float MAX_SPEED_MALUS = 0.05f;

    public CarTuningHighDownforce () : base(CarTuningType.HIGH_DOWNFORCE)
    {
    }

    /// <summary>
    /// Example: minSpeed 100 becomes 105 and maxSpeed 200 becomes 190.
    /// </summary>
    public override void ApplyTuning (CarTuningInput input)
    {
        input.car.minSpeed += input.car.minSpeed * MIN_SPEED_BONUS;
        input.car.maxSpeed -= input.car.maxSpeed * MAX_SPEED_MALUS;
    }
}
