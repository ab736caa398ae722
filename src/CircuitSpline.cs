/*
 * Bezier spline that, after its usual initialisation, hooks its Drawer child so its orientation is
 * reapplied after every draw.
 */
using UnityEngine;
using IxvoZo;

public class CircuitSpline : BezierSpline
{
    private CircuitDrawer _drawer;

    /// <summary>
    /// Initialize spline calculations
    /// </summary>
    public override void Init()
    {
        base.Init();

        this._drawer = this.transform.FindChild("Drawer").GetComponent<CircuitDrawer>();
        // Removing first keeps a single subscription, since Init runs both from the circuit loader
        // and from the drawer's Start.
        this._drawer.OnAfterDraw -= D_OnAfterDraw;
        this._drawer.OnAfterDraw += D_OnAfterDraw;

    }

    private void D_OnAfterDraw(CircuitDrawer drawer)
    {
        this.SetOrientation();
    }

    private void OnDestroy()
    {
        this._drawer.OnAfterDraw -= D_OnAfterDraw;
    }
}
