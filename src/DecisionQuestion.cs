/*
 * Base for a question: a description, a play hook, and its option list.
 */
using System.Collections.Generic;
using MellaNo;
using IxvoZo;
using UnityEngine;

public abstract class DecisionQuestion
{
    public abstract string GetDescription();
    public abstract void Play();
    public List<DecisionOption> options = new List<DecisionOption>();
}
