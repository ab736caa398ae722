/// <summary>
/// How the two handles around an anchor of a BezierSpline relate: Free (independent), Aligned
/// (same line, own lengths) or Mirrored (same line, same length).
/// </summary>
public enum BezierControlPointMode
{
    Free,
    Aligned,
    Mirrored
}
