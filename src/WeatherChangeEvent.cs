/*
 * Weather-change race event using the weatherChange configuration. Its start and end hooks do
 * nothing, and it has no next event.
 */
using DradeVio.EventSystem;

public class WeatherChangeEvent : RaceEvent
{
    public WeatherChangeEvent(RaceEventSystem raceEvent) : base(raceEvent, raceEvent.config.weatherChange, 0f)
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
