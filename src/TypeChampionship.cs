/// <summary>
/// Championship tiers regional, national and worldwide; regional is zero, so it is the default.
/// </summary>
public enum TypeChampionship
{
    regional, national, worldwide
}
