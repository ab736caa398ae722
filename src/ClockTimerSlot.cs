/*
 * Wall-clock countdown: StartTimer records the current Unix time in seconds and runs a coroutine
 * on the TurnController singleton that wakes every UPDATE seconds and recomputes timeLeft from the
 * real elapsed time. When timeCost is zero or less, the start, stop and resume methods do nothing.
 * When no TurnController instance exists, the timer is set but never ticks.
 */
using System;
using System.Collections;
using IxvoZo;
using UnityEngine;

[Serializable]
public class ClockTimerSlot : ATimerSlot
{
    #region PROPERTIES & FIELDS
    private const float UPDATE = 1f;

    [SerializeField]
    private double _startTimer;

    private IEnumerator clock;
    #endregion

    #region CONSTRUCTORS
    public ClockTimerSlot(int timeCost) : base(timeCost)
    {

    }
    #endregion

    #region METHODS

    public override void StartTimer()
    {
        // StopTimer first ends any coroutine held in clock, so a restart does not leave two clocks
        // ticking.
        StopTimer();
        if (timeCost > 0)
        {
            timeLeft = timeCost;
            _startTimer = TotalSeconds();

            if (InstantiatedSingleton<TurnController>.IsInstanced())
            {
                clock = Clock();
                InstantiatedSingleton<TurnController>.Instance.StartCoroutine(clock);
            }
        }
    }

    public override void StopTimer()
    {
        if (timeCost > 0)
        {
            timeLeft = 0;
            _startTimer = 0;

            if (InstantiatedSingleton<TurnController>.IsInstanced() && clock != null)
                InstantiatedSingleton<TurnController>.Instance.StopCoroutine(clock);
        }
    }

    /// <summary>
    /// The start time is not moved on resume, so seconds spent paused still count, and the next
    /// tick subtracts them.
    /// </summary>
    public override void ResumeTimer()
    {
        if (timeLeft > 0 && timeCost > 0)
        {
            if (InstantiatedSingleton<TurnController>.IsInstanced())
            {
                clock = Clock();
                InstantiatedSingleton<TurnController>.Instance.StartCoroutine(clock);
            }
        }
    }

    public override void PauseTimer()
    {
        if (InstantiatedSingleton<TurnController>.IsInstanced() && clock != null)
            InstantiatedSingleton<TurnController>.Instance.StopCoroutine(clock);
    }

    private IEnumerator Clock()
    {
        if (this != null)
        {
            while (true)
            {

                if (this != null)
                {
                    yield return new WaitForSeconds(UPDATE);
                    UpdateTime();
                }
                else
                {
                    yield break;
                }
            }
        }
    }

    /// <summary>
    /// Subtracts the gap between real elapsed time and time already used, so late ticks catch up:
    /// with timeCost 10 and timeLeft 8, a tick 5 s after start gives (int)(5 - 10 + 8) = 3, which
    /// leaves timeLeft at 5.
    /// </summary>
    private void UpdateTime()
    {
        double valAnt = _timeLeft;
        AddTime((int)(TotalSeconds() - _startTimer - _timeCost + valAnt));
    }

    public static double TotalSeconds()
    {
        double unixTime = DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
        return unixTime;
    }
    #endregion

}
