/*
 * Countdown measured in game turns: while running, it listens to TurnController.changeTurnEvent
 * and takes one unit off timeLeft per turn change. A timeCost of 3 expires on the third change and
 * then unsubscribes through StopTimer.
 */
using System;
using IxvoZo;
using UnityEngine;

[Serializable]
public class TurnTimerSlot : ATimerSlot
{
    public TurnTimerSlot(int timeCost) : base(timeCost)
    {
    }

    public override void StartTimer()
    {
        StopTimer();
        timeLeft = timeCost;
        // Removing before adding keeps a single subscription, so repeated starts or resumes do not
        // count a turn twice.
        InstantiatedSingleton<TurnController>.Instance.changeTurnEvent -= TurnController_Instance_changeTurnEvent;
        InstantiatedSingleton<TurnController>.Instance.changeTurnEvent += TurnController_Instance_changeTurnEvent;
    }

    public override void StopTimer()
    {
        timeLeft = 0;
        InstantiatedSingleton<TurnController>.Instance.changeTurnEvent -= TurnController_Instance_changeTurnEvent;
    }

    public override void ResumeTimer()
    {
        if (timeLeft > 0)
        {
            InstantiatedSingleton<TurnController>.Instance.changeTurnEvent -= TurnController_Instance_changeTurnEvent;
            InstantiatedSingleton<TurnController>.Instance.changeTurnEvent += TurnController_Instance_changeTurnEvent;
        }
    }

    public override void PauseTimer()
    {
        if (timeLeft > 0)
            InstantiatedSingleton<TurnController>.Instance.changeTurnEvent -= TurnController_Instance_changeTurnEvent;
    }

    private void TurnController_Instance_changeTurnEvent(Turn newTurn)
    {
        AddTime(1);
    }
}
