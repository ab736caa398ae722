/*
 * Checks BezierSpline on curves whose answers can be worked out by hand. The cases are a single
 * arched curve's midpoint and length; a two-curve track section read from a MiniJSON-style
 * dictionary, where GetPoint splits t evenly per curve but GetMappedPoint spreads it by length; a
 * save and reload through MiniJSON text; and a top-down section turned from x/y into x/z. Each
 * test calls Init after setting the points and before reading positions or Length.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BezierSplineTests
    {
        static BezierSpline NewSpline()
        {
            // Each spline gets its own new GameObject.
            return new GameObject("Track").AddComponent<BezierSpline>();
        }

        static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
        {
            // The check is on the distance between the points, so the tolerance applies to all
            // three axes together.
            Assert.True((expected - actual).magnitude < tolerance, "expected " + expected + ", got " + actual);
        }

        // A track file section as MiniJSON gives it: integers as long, the rest as double.
        static Dictionary<string, object> Section(params object[][] points)
        {
            var list = new List<object>();
            // Each point becomes its own List<object> of coordinates.
            foreach (object[] p in points) list.Add(new List<object>(p));
            return new Dictionary<string, object> { { "_type", "BezierSpline" }, { "points", list } };
        }

        [Fact]
        public void BentCurvePassesThroughItsBezierPointAndIsLongerThanItsChord()
        {
            var spline = NewSpline();
            // The handles rise to y 1 and come back down, making an arch from (0,0,0) to (1,0,0).
            spline.SetInitialPoints(new Vector3(0, 0, 0), new Vector3(0, 1, 0), new Vector3(1, 1, 0), new Vector3(1, 0, 0));
            spline.Init();

            // (p0 + 3 p1 + 3 p2 + p3) / 8 at t 0.5.
            Near(new Vector3(0.5f, 0.75f, 0), spline.GetPoint(0.5f), 0.001f);
            // Between the chord (1) and the handle polygon (3).
            Assert.InRange(spline.Length, 1.9f, 2.1f);
        }

        [Fact]
        public void TrackSectionSplitsTIntoCurvesAndMapsLengthEvenly()
        {
            var spline = NewSpline();
            // Two straight curves along x, 3 and 9 long.
            spline.FromDictionary(Section(
                new object[] { 0L, 0L, 0L }, new object[] { 1L, 0L, 0L }, new object[] { 2L, 0L, 0L },
                new object[] { 3L, 0L, 0L }, new object[] { 6.0, 0L, 0L }, new object[] { 9.0, 0L, 0L },
                new object[] { 12.0, 0L, 0L }));
            spline.Init();

            Assert.Equal(12f, spline.Length, 1);
            // Each curve takes half of t, but half of the length lies in the second one.
            Near(new Vector3(3, 0, 0), spline.GetPoint(0.5f));
            // Mapped t 0.5 is half of the 12 length, so 6: that is 3 past the start of the second
            // curve. The tolerance is looser than for the plain GetPoint check.
            Near(new Vector3(6, 0, 0), spline.GetMappedPoint(0.5f), 0.05f);
            Near(new Vector3(12, 0, 0), spline.GetMappedPoint(1f));
        }

        [Fact]
        public void SavedSplineLoadsBackTheSameCurve()
        {
            var spline = NewSpline();
            spline.SetInitialPoints(new Vector3(0, 0, 0), new Vector3(0, 4, 0), new Vector3(5, 4, 1), new Vector3(5, 0, 2), BezierControlPointMode.Mirrored);
            spline.Init();

            string json = IPMiniJSON.Json.Serialize(spline.ToDictionary());
            var loaded = NewSpline();
            loaded.FromDictionary((Dictionary<string, object>)IPMiniJSON.Json.Deserialize(json));
            loaded.Init();

            // Length is compared to three decimals, and the mapped points at t 0.3 must match
            // within 0.001.
            Assert.Equal(spline.Length, loaded.Length, 3);
            Near(spline.GetMappedPoint(0.3f), loaded.GetMappedPoint(0.3f), 0.001f);
        }

        [Fact]
        public void TopDownTrackIsLaidFlatOnceOriented()
        {
            var spline = NewSpline();
            var section = Section(new object[] { 0L, 0L, 0L }, new object[] { 0L, 1L, 0L }, new object[] { 0L, 2L, 0L }, new object[] { 0L, 3L, 0L });
            section.Add("_topDown", true);
            spline.FromDictionary(section);
            spline.Init();
            Near(new Vector3(0, 3, 0), spline.GetPoint(1f));

            // Drawn in x/y, then turned so that the cars run in x/z.
            spline.SetOrientation();

            // The end at y 3 moves to z 3, and the length stays 3.
            Near(new Vector3(0, 0, 3), spline.GetPoint(1f));
            Assert.Equal(3f, spline.Length, 2);
        }
    }
}
