/// <summary>
/// Two-valued selector with members D1 and D2; D1 is the default value.
/// </summary>
public enum DriverPlayerSelection
{
    D1,
    D2
}
