/*
 * A decision option with a label, an icon sprite and an action to run when chosen; Play does
 * nothing when the action is null, and GetSprite returns the icon.
 */
using System;
using UnityEngine;

public class GenericOptionWithIcon : DecisionOption
{
    private Action _playAction;
    private string _desc;
    private Sprite _icon;

    public GenericOptionWithIcon(Action playAction, string desc, Sprite icon)
    {
        _playAction = playAction;
        _desc = desc;
        _icon = icon;
    }

    public override string GetDescription()
    {
        return _desc;
    }

    public Sprite GetSprite()
    {
        return _icon;
    }

    public override void Play()
    {
        _playAction?.Invoke();
    }
}
