using UnityEngine;

/// <summary>
/// Low-drag wings: faster on the straights, slower through the corners (minSpeed is the cornering
/// speed that comes from grip).
/// </summary>
public class CarTuningLowDrag : CarTuning
{
    private const float MAX_SPEED_BONUS = 0.05f;
    private const float MIN_SPEED_MALUS = 0.05f;

    public CarTuningLowDrag () : base(CarTuningType.LOW_DRAG)
    {
    }

    /// <summary>
    /// Example: maxSpeed 200 becomes 210 and minSpeed 100 becomes 95.
    /// </summary>
    public override void ApplyTuning (CarTuningInput input)
    {
        input.car.maxSpeed += input.car.maxSpeed * MAX_SPEED_BONUS;
        input.car.minSpeed -= input.car.minSpeed * MIN_SPEED_MALUS;
    }
}
