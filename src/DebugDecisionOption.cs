/*
 * A test decision option with a fixed description; choosing it logs that description and dismisses
 * the open modal, passing true.
 */
using MellaNo;
using IxvoZo;
using UnityEngine;

public class DebugDecisionOption : DecisionOption
{
    public string description;

    public DebugDecisionOption(string desc)
    {
        description = desc;
    }

    public override string GetDescription()
    {
        return description;
    }

    public override void Play()
    {
        Debug.Log("Scelto:" + description);
        Singleton<ScreenManager>.Instance.DismissModal(true);
    }
}
