using UnityEngine;

public class CarTuningNeutral : CarTuning
{
    public CarTuningNeutral () : base(CarTuningType.NEUTRAL)
    {
    }

    /// <summary>
    /// Leaves the car unchanged.
    /// </summary>
    public override void ApplyTuning (CarTuningInput input)
    {
    }
}
