/// <summary>
/// Three driver behaviour modes: NEUTRAL, PUSH and PRESERVE; NEUTRAL is the default.
/// </summary>
public enum DriverBehaviorType
{
    NEUTRAL,
    PUSH,
    PRESERVE
}
