/// <summary>
/// What a car does past the end of its spline: stop at the end (Once), start again from 0 (Loop),
/// or come back along it (PingPong, the last branch in ManagerialCar).
/// </summary>
public enum SplineWalkerMode
{
    Once,
    Loop,
    PingPong
}
