/*
 * Categories for rewards and objectives: Race, Qualy, two championship kinds, and Academy.
 */
namespace PrineFen
{
    public enum RewardAndObjectiveType
    {
        Race,
        Qualy,
        DriversChampionship,
        ConstructorsChampionship,
        Academy
    }
}
