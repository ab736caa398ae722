/*
 * Safety-car race event using the safetyCar configuration. Its start and end hooks do nothing, and
 * it has no next event.
 */
using DradeVio.EventSystem;

public class SafetyCarEvent : RaceEvent
{
    public SafetyCarEvent(RaceEventSystem raceEvent) : base(raceEvent, raceEvent.config.safetyCar, 0f)
    {


    }

    protected override AEvent NextEvent()
    {
        return null;
    }

    public override void OnStartEvent()
    {
    }

    public override void OnEndEvent()
    {
    }
}
