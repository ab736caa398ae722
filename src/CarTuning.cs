using UnityEngine;

/// <summary>
/// Base for the car setups chosen at the pit wall: one power tuning (NEUTRAL, ACCELERATION,
/// TOP_SPEED) and one aero tuning (NEUTRAL, LOW_DRAG, HIGH_DOWNFORCE) per car. ManagerialCar calls
/// ApplyTuning every frame on stats that _UpdateRadioOrders has just reset, so an effect never
/// builds up across frames.
/// </summary>
public abstract class CarTuning
{
    protected CarTuningType _type;

    public CarTuningType Type
    {
        get
        {
            return this._type;
        }
    }

    public static CarTuning Make(CarTuningType t)
    {
        switch (t)
        {
            case CarTuningType.ACCELERATION:
                return new CarTuningAcceleration();
            case CarTuningType.TOP_SPEED:
                return new CarTuningTopSpeed();
            case CarTuningType.LOW_DRAG:
                return new CarTuningLowDrag();
            case CarTuningType.HIGH_DOWNFORCE:
                return new CarTuningHighDownforce();
            default:
                return new CarTuningNeutral();
        }
    }

    public static T Make<T>() where T : CarTuning, new()
    {
        return new T();
    }

    /// <summary>
    /// One of NEUTRAL, ACCELERATION and TOP_SPEED, with equal chances (AI cars).
    /// </summary>
    public static CarTuning GetRandomPowerTuning()
    {
        CarTuningType[] power = { CarTuningType.NEUTRAL, CarTuningType.ACCELERATION, CarTuningType.TOP_SPEED };
        return Make(power[Random.Range(0, power.Length)]);
    }

    /// <summary>
    /// One of NEUTRAL, LOW_DRAG and HIGH_DOWNFORCE, with equal chances (AI cars).
    /// </summary>
    public static CarTuning GetRandomAeroTuning()
    {
        CarTuningType[] aero = { CarTuningType.NEUTRAL, CarTuningType.LOW_DRAG, CarTuningType.HIGH_DOWNFORCE };
        return Make(aero[Random.Range(0, aero.Length)]);
    }

    public abstract void ApplyTuning(CarTuningInput input);

    public CarTuning(CarTuningType t)
    {
        this._type = t;
    }
}
