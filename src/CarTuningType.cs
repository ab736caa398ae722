/*
 * Car tuning options: a NEUTRAL setup plus four specialised ones.
 */
using UnityEngine;

public enum CarTuningType
{
    NEUTRAL,
    ACCELERATION,
    TOP_SPEED,
    LOW_DRAG,
    HIGH_DOWNFORCE
}
