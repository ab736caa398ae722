/*
 * Style using PUSH data: it raises max speed and acceleration and lowers visibility by the
 * CarBonus fraction, and scales tyre wear by TyresBonus.
 */
using IxvoZo;
using UnityEngine;
using PrineFen.Garage;

public class PushDriverBehavior : DriverBehavior
{
    public PushDriverBehavior () : base(DriverBehaviorType.PUSH)
    {
        this._data = DriverBehaviorConfigurator.Instance.GetBehaviorData(DriverBehaviorType.PUSH);
    }

    public override void ApplyBehavior (DriverBehaviorInput input)
    {
        input.car.maxSpeed += input.car.maxSpeed * this._data.CarBonus;
        input.car.acc += input.car.acc * this._data.CarBonus;
        input.car.visibility -= input.car.visibility * this._data.CarBonus;
    }

    /// <summary>
    /// Example: WornPerUnit 0.02 and TyresBonus 1.5 give 0.03.
    /// </summary>
    public override float GetDriverBehaviorWorn (Tyres input)
    {
        return input.WornPerUnit * (this._data.TyresBonus);
    }
}
