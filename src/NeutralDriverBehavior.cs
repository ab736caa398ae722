/*
 * Style that leaves the car unchanged and reports zero tyre wear, though it still loads its
 * NEUTRAL data on construction.
 */
using IxvoZo;
using UnityEngine;
using PrineFen.Garage;


public class NeutralDriverBehavior : DriverBehavior
{
    public NeutralDriverBehavior () : base(DriverBehaviorType.NEUTRAL)
    {
        this._data = DriverBehaviorConfigurator.Instance.GetBehaviorData(DriverBehaviorType.NEUTRAL);
    }

    public override void ApplyBehavior (DriverBehaviorInput input)
    {

    }

    public override float GetDriverBehaviorWorn (Tyres input)
    {
        return 0;
    }
}
