using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Cubic Bézier spline. points holds anchors and handles in order: anchor, handle, handle, anchor,
/// handle, handle, anchor..., so n curves take 3n+1 points and curve i runs from points[3i] to
/// points[3i+3]. modes holds one BezierControlPointMode per anchor. Track files name this type in
/// "_type" (Type.GetType), so it stays in the global namespace under this name.
/// </summary>
public class BezierSpline : SplineObject
{
    [SerializeField]
    private Vector3[] points = new Vector3[0];

    [SerializeField]
    private BezierControlPointMode[] modes = new BezierControlPointMode[0];

    public override Vector3[] ControlPoints
    {
        get
        {
            return points;
        }
    }

    public override int ControlPointCount
    {
        get
        {
            return points.Length;
        }
    }

    private int CurveCount
    {
        get
        {
            return (points.Length - 1) / 3;
        }
    }

    public override Vector3 GetControlPoint(int index)
    {
        return points[index];
    }

    public override Vector3 GetPoint(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        t = Mathf.Clamp(t, 0f, 1f);
        float u = 1f - t;
        return p0 * (u * u * u) + p1 * (3f * u * u * t) + p2 * (3f * u * t * t) + p3 * (t * t * t);
    }

    /// <summary>
    /// t runs over the whole spline, each curve taking an equal share of it: with 4 curves, t 0.3
    /// is t 0.2 on the second curve. Points are in the spline's own space, turned by the object's
    /// local rotation only (see SetOrientation); position and scale are not applied, so Length
    /// stays in data units.
    /// </summary>
    public override Vector3 GetPoint(float t)
    {
        int i = _CurveStart(ref t);
        return transform.localRotation * GetPoint(points[i], points[i + 1], points[i + 2], points[i + 3], t);
    }

    public override Vector3 GetVelocity(float t)
    {
        int i = _CurveStart(ref t);
        float u = 1f - t;
        Vector3 d = (points[i + 1] - points[i]) * (3f * u * u) + (points[i + 2] - points[i + 1]) * (6f * u * t) + (points[i + 3] - points[i + 2]) * (3f * t * t);
        return transform.localRotation * d;
    }

    public override Vector3 GetDerivative(float t)
    {
        return GetVelocity(t);
    }

    public override Vector3 GetDirection(float t)
    {
        return GetVelocity(t).normalized;
    }

    public override void SetInitialPoints(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4)
    {
        SetInitialPoints(p1, p2, p3, p4, BezierControlPointMode.Free);
    }

    /// <summary>
    /// Replaces the spline with one curve from p1 to p4, handles p2 and p3. Init must follow, so
    /// that Length and the mapped lookups see the new curve.
    /// </summary>
    public void SetInitialPoints(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, BezierControlPointMode mode)
    {
        points = new Vector3[] { p1, p2, p3, p4 };
        modes = new BezierControlPointMode[] { mode, mode };
    }

    /// <summary>
    /// A track is drawn in the x/y plane (CircuitDrawer offsets the road sideways in x/y). A
    /// top-down one is then laid flat by turning the object 90° about X, so x/y becomes x/z, and
    /// from then on GetPoint returns the turned points that the cars follow.
    /// </summary>
    public override void SetOrientation()
    {
        transform.localRotation = _topDown ? Quaternion.Euler(90f, 0f, 0f) : Quaternion.identity;
    }

    /// <summary>
    /// Keys: "_type" (class name), "points" (a list of [x, y, z]), "modes" (one int per anchor),
    /// "loop" and "_topDown".
    /// </summary>
    public override Dictionary<string, object> ToDictionary()
    {
        var d = new Dictionary<string, object>();
        d.Add("_type", GetType().Name);

        var p = new List<object>();
        foreach (Vector3 v in points) p.Add(new List<object> { v.x, v.y, v.z });
        d.Add("points", p);

        var m = new List<object>();
        foreach (BezierControlPointMode mode in modes) m.Add((int)mode);
        d.Add("modes", m);

        d.Add("loop", loop);
        d.Add("_topDown", _topDown);
        return d;
    }

    /// <summary>
    /// "points" is required; numbers may come as long or double (MiniJSON). Missing modes stay
    /// Free, and a missing "loop" or "_topDown" is false.
    /// </summary>
    public override void FromDictionary(Dictionary<string, object> dic)
    {
        var p = (List<object>)dic["points"];
        points = new Vector3[p.Count];
        for (int i = 0; i < p.Count; i++)
        {
            var v = (List<object>)p[i];
            points[i] = new Vector3(Convert.ToSingle(v[0]), Convert.ToSingle(v[1]), Convert.ToSingle(v[2]));
        }

        modes = new BezierControlPointMode[CurveCount + 1];
        if (dic.ContainsKey("modes"))
        {
            var m = (List<object>)dic["modes"];
            for (int i = 0; i < m.Count && i < modes.Length; i++)
            {
                modes[i] = (BezierControlPointMode)Convert.ToInt32(m[i]);
            }
        }

        loop = dic.ContainsKey("loop") && Convert.ToBoolean(dic["loop"]);
        _topDown = dic.ContainsKey("_topDown") && Convert.ToBoolean(dic["_topDown"]);
    }

    /// <summary>
    /// Turns a spline-wide t into the index of the curve's first point and a t on that curve. t 1
    /// (or more) is the end of the last curve.
    /// </summary>
    private int _CurveStart(ref float t)
    {
        if (t >= 1f)
        {
            t = 1f;
            return points.Length - 4;
        }
        t = Mathf.Clamp(t, 0f, 1f) * CurveCount;
        int i = (int)t;
        t -= i;
        return i * 3;
    }
}
