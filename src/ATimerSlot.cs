/*
 * Base for countdown timers: subclasses decide how time passes and feed it to AddTime. AddTime
 * lowers timeLeft and, at zero or below, raises expiredEvent and then calls the subclass
 * StopTimer. timeCost is the full length that a start restores.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class ATimerSlot
{
    #region PROPERTIES & FIELDS
    [SerializeField]
    protected int _timeCost;
    [SerializeField]
    protected double _timeLeft;

    public delegate void Expired();

    public event Expired expiredEvent;
    #endregion

    #region PROPERTIES
    /// <summary>
    /// Temps que costa el torn
    /// </summary>
    public int timeCost
    {
        get
        {
            return _timeCost;
        }
        protected set
        {
            _timeCost = value;
        }
    }

    /// <summary>
    /// Temps que queda
    /// </summary>
    public double timeLeft
    {
        get
        {
            return _timeLeft;
        }
        set
        {
            _timeLeft = value;
        }
    }
    #endregion

    public ATimerSlot(int timeCost)
    {
        this.timeCost = timeCost;
    }

    public virtual void AddTime(double time)
    {
        _timeLeft -= time;
        // Listeners are notified before StopTimer runs, so inside an expiredEvent handler timeLeft
        // still holds the value at or below zero, e.g. 1 - 3 = -2.
        if (_timeLeft <= 0)
        {
            NotifyExpired();
            StopTimer();
        }
    }

    public abstract void StartTimer();

    public abstract void StopTimer();

    public abstract void ResumeTimer();

    public abstract void PauseTimer();

    protected void NotifyExpired()
    {
        if (expiredEvent != null)
            expiredEvent();
    }
}
