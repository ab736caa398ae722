// Stand-in for the public Triangulator script (ear clipping of a planar polygon), written from the game's calls.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Triangulates a simple polygon lying in a plane: the points are projected on the plane whose
/// normal is given, and ears are clipped. Every triangle faces the normal (the cross product of its
/// two edges from the first corner points along it). Repeated points are skipped.
/// </summary>
public class Triangulator
{
    private double[] _u;
    private double[] _v;
    private int _count;

    public void initTriangulator(List<Vector3> points, Vector3 normal)
    {
        Vector3 n = normal.normalized;
        Vector3 other = Math.Abs(n.x) < 0.9f ? new Vector3(1f, 0f, 0f) : new Vector3(0f, 1f, 0f);
        // (axisU, axisV, n) is a right-handed frame: Cross(axisU, axisV) == n.
        Vector3 axisU = Vector3.Cross(n, other).normalized;
        Vector3 axisV = Vector3.Cross(n, axisU);
        _count = points.Count;
        _u = new double[_count];
        _v = new double[_count];
        for (int i = 0; i < _count; i++)
        {
            _u[i] = Vector3.Dot(points[i], axisU);
            _v[i] = Vector3.Dot(points[i], axisV);
        }
    }

    /// <summary>
    /// Returns the triangles as index triples into the points, each index plus indexOffset.
    /// </summary>
    public int[] Triangulate(int indexOffset)
    {
        var result = new List<int>();
        var ring = new List<int>();
        for (int i = 0; i < _count; i++)
        {
            if (ring.Count == 0 || !_Same(ring[ring.Count - 1], i))
            {
                ring.Add(i);
            }
        }
        while (ring.Count > 1 && _Same(ring[0], ring[ring.Count - 1]))
        {
            ring.RemoveAt(ring.Count - 1);
        }
        if (ring.Count < 3)
        {
            return result.ToArray();
        }

        double area = 0;
        for (int i = 0; i < ring.Count; i++)
        {
            int a = ring[i], b = ring[(i + 1) % ring.Count];
            area += _u[a] * _v[b] - _u[b] * _v[a];
        }
        if (area < 0)
        {
            ring.Reverse();
        }

        int start = 0;
        while (ring.Count > 3)
        {
            int ear = -1;
            int flat = -1;
            for (int k = 0; k < ring.Count && ear < 0; k++)
            {
                int i = (start + k) % ring.Count;
                int a = ring[(i + ring.Count - 1) % ring.Count], b = ring[i], c = ring[(i + 1) % ring.Count];
                double turn = _Cross(a, b, c);
                if (turn <= 1e-12)
                {
                    if (flat < 0 && Math.Abs(turn) <= 1e-12)
                    {
                        flat = i;
                    }
                    continue;
                }
                bool empty = true;
                foreach (int p in ring)
                {
                    if (p != a && p != b && p != c && !_Same(p, a) && !_Same(p, b) && !_Same(p, c) && _Inside(p, a, b, c))
                    {
                        empty = false;
                        break;
                    }
                }
                if (empty)
                {
                    ear = i;
                }
            }
            if (ear < 0 && flat >= 0)
            {
                // A point on a straight stretch adds no area: drop it.
                ring.RemoveAt(flat);
                continue;
            }
            if (ear < 0)
            {
                // Not a simple polygon: clip the first convex corner anyway, so the loop ends.
                ear = 0;
                for (int i = 0; i < ring.Count; i++)
                {
                    if (_Cross(ring[(i + ring.Count - 1) % ring.Count], ring[i], ring[(i + 1) % ring.Count]) > 0)
                    {
                        ear = i;
                        break;
                    }
                }
            }
            _Emit(result, ring[(ear + ring.Count - 1) % ring.Count], ring[ear], ring[(ear + 1) % ring.Count], indexOffset);
            ring.RemoveAt(ear);
            start = Math.Max(ear - 1, 0);
        }
        if (_Cross(ring[0], ring[1], ring[2]) > 0)
        {
            _Emit(result, ring[0], ring[1], ring[2], indexOffset);
        }
        return result.ToArray();
    }

    private static void _Emit(List<int> result, int a, int b, int c, int indexOffset)
    {
        result.Add(a + indexOffset);
        result.Add(b + indexOffset);
        result.Add(c + indexOffset);
    }

    private bool _Same(int a, int b)
    {
        return Math.Abs(_u[a] - _u[b]) < 1e-6 && Math.Abs(_v[a] - _v[b]) < 1e-6;
    }

    // Twice the signed area of the triangle a, b, c: positive when it turns counter-clockwise.
    private double _Cross(int a, int b, int c)
    {
        return (_u[b] - _u[a]) * (_v[c] - _v[a]) - (_v[b] - _v[a]) * (_u[c] - _u[a]);
    }

    // Inside or on the border of the counter-clockwise triangle a, b, c.
    private bool _Inside(int p, int a, int b, int c)
    {
        return _Cross(a, b, p) >= 0 && _Cross(b, c, p) >= 0 && _Cross(c, a, p) >= 0;
    }
}
