/*
 * Driver-mistake race event built from the driverMistake configuration. Starting it puts a
 * speed-zeroing DriverMistakeEffect on the race system's car, and ending it removes that same
 * effect instance. It has no follow-up event.
 */
using DradeVio.EventSystem;
using IxvoZo;
using UnityEngine;

public class DriverMistakeEvent : SkillDriverEvent
{
    private DriverMistakeEffect _effect;

    public DriverMistakeEvent(RaceEventSystem raceEvent) : base(raceEvent, raceEvent.config.driverMistake)
    {
        _effect = new DriverMistakeEffect();
    }

    protected override AEvent NextEvent()
    {
        return null;
    }

    // here we alter driving parameters materias
    public override void OnStartEvent()
    {
        this.raceSystem.car.SetRaceEvent(_effect);
    }

    public override void OnEndEvent()
    {
        this.raceSystem.car.UnsetRaceEvent(_effect);
    }

    public override bool CheckRaceEventEnd()
    {
       
        if (!this.raceSystem.paused && RaceManagerialManager.IsInstanced())
        {
            // The countdown only runs while the system is unpaused and a manager exists. At double
            // playback speed, 0.5 s of frame time removes 1 from timeLeft.
            timeLeft -= Time.deltaTime * RaceManagerialManager.Instance.PlaybackTime;
            if (timeLeft <= 0)
            {
                timeLeft = 0;
                return true;
            }
        }
        return false;
    }
}
