using UnityEngine;

/// <summary>
/// Power delivery for top speed: a higher maximum, reached more slowly.
/// </summary>
public class CarTuningTopSpeed : CarTuning
{
    private const float MAX_SPEED_BONUS = 0.05f;
    private const float ACC_MALUS = 0.1f;

    public CarTuningTopSpeed () : base(CarTuningType.TOP_SPEED)
    {
    }

    /// <summary>
    /// Example: maxSpeed 200 becomes 210 and acc 20 becomes 18.
    /// </summary>
    public override void ApplyTuning (CarTuningInput input)
    {
        input.car.maxSpeed += input.car.maxSpeed * MAX_SPEED_BONUS;
        input.car.acc -= input.car.acc * ACC_MALUS;
    }
}
