/// <summary>
/// Session kind, race or qualify; race is zero, so it is the default.
/// </summary>
public enum RaceType
{
    race, qualify
}
