/*
 * Base for a choice: subclasses supply its label and its selection effect.
 */
using MellaNo;
using IxvoZo;
using UnityEngine.Events;

public abstract class DecisionOption
{
    public abstract string GetDescription();
    public abstract void Play();
}
