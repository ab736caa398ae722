/*
 * Style using PRESERVE data: it raises max speed and acceleration and lowers visibility by the
 * CarBonus fraction, and scales tyre wear by TyresBonus.
 */
using IxvoZo;
using UnityEngine;
using PrineFen.Garage;

public class PreserveDriverBehavior : DriverBehavior
{
    public PreserveDriverBehavior () : base(DriverBehaviorType.PRESERVE)
    {
        this._data = DriverBehaviorConfigurator.Instance.GetBehaviorData(DriverBehaviorType.PRESERVE);
    }

    public override void ApplyBehavior(DriverBehaviorInput input)
    {
        // Changes compound on each call: with CarBonus 0.1, maxSpeed 200 becomes 220, then 242.
        input.car.maxSpeed += input.car.maxSpeed * this._data.CarBonus;
        input.car.acc += input.car.acc * this._data.CarBonus;
        input.car.visibility -= input.car.visibility * this._data.CarBonus;

    }

    public override float GetDriverBehaviorWorn (Tyres input)
    {
        return input.WornPerUnit * this._data.TyresBonus;
    }
}
