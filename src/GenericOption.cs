/*
 * A decision option that runs a supplied action when chosen; a null action makes choosing it do
 * nothing.
 */
using System;

public class GenericOption : DecisionOption
{
    private Action _playAction;
    private string _desc;

    public GenericOption(Action playAction, string desc)
    {
        _playAction = playAction;
        _desc = desc;
    }

    public override string GetDescription()
    {
        return _desc;
    }

    public override void Play()
    {
        _playAction?.Invoke();
    }
}
