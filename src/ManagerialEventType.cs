/// <summary>
/// Managerial event kinds; NONE is zero, so it is the default value.
/// </summary>
public enum ManagerialEventType
{
    NONE, OVERTACKING
}
