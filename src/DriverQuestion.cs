/*
 * A decision question tied to a driver: it holds a description, an icon and the driver, and copies
 * the given options in order into the base list.
 */
using PrineFen;
using PrineFen.TeamMembers;
using IxvoZo;
using UnityEngine;

public class DriverQuestion : DecisionQuestion
{
    private string _desc;
    private Sprite _icon;
    private IDriver _driver;

    public DriverQuestion(string desc, IDriver driver, Sprite icon, params GenericOption[] options)
    {
        _desc = desc;
        _icon = icon;
        _driver = driver;

        foreach (var option in options)
        {
            this.options.Add(option);
        }
    }

    public override string GetDescription()
    {
        return _desc;
    }

    public Sprite GetIcon()
    {
        return _icon;
    }

    public IDriver GetDriver()
    {
        return _driver;
    }

    /// <summary>
    /// Empty: playing the question itself has no effect.
    /// </summary>
    public override void Play()
    {
    }
}
