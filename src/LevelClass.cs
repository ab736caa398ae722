/// <summary>
/// Level classes BRONZE, SILVER and GOLD, plus NONE; NONE is last, so the default value is BRONZE.
/// </summary>
public enum LevelClass
{
    BRONZE, SILVER, GOLD, NONE
}
