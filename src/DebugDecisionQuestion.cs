/*
 * A test question with a fixed prompt and no play behavior.
 */
using UnityEngine;

public class DebugDecisionQuestion : DecisionQuestion
{
    public override string GetDescription()
    {
        return "FUNZIONA QUESTO TEST?";
    }

    public override void Play()
    {}
}
