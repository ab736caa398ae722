/*
 * Garage enums: car skill codes, component lifecycle states, thirteen component types, and tyre
 * compounds. In CarSkillMap, NONE sits mid-list, so it is not the default value; TOP is.
 */
namespace PrineFen.Garage
{
    public enum CarSkillMap
    {
        TOP, ACC, BRK, GRP, TIW, REL, NONE, DFP, PTIME, NOWET, ATT, DEF
    }

    public enum ComponentStatus
    {
        Installed, InDevelopment, Developed
    }

    public enum ComponentType
    {
        Engine, Turbo, ERS_KERS, Transmission, Wings, Bodywork, Suspension, Brakes, PitCrew, Cooling, ECU, WeightReduction, Tyres
    }

    public enum CompoundType
    {
        Soft, Medium, Hard, FullWet
    }
}
