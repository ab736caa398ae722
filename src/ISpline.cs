/*
 * Spline kinds plus a spline contract: sample the point, direction and velocity at t, generate
 * random points around a centre within given extents, and export to a dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public enum SplineTypes
{
    BEZIER,
    CATMULL
}

public interface ISpline
{
    Vector3 GetPoint(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t);
    Vector3 GetPoint(float t);
    Vector3 GetDirection(float t);
    Vector3 GetVelocity(float t);
    void GenerateRandom(Vector3 center, float width, float height, float dept);
    Dictionary<string, object> ToDictionary();
}
