/*
 * Base for skill-driver race events, passing the given configuration and 0 to RaceEvent.
 */
using DradeVio.EventSystem;

public class SkillDriverEvent : RaceEvent
{
    public SkillDriverEvent(RaceEventSystem raceEvent, RaceEventConf conf) : base(raceEvent, conf, 0f)
    {

    }
}
