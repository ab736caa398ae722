/// <summary>
/// Two car trigger positions, FRONT and REAR; FRONT is zero, so it is the default.
/// </summary>
public enum CarTriggerType
{
    FRONT,
    REAR
}
