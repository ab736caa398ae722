/*
 * Portrait holds an image and two text rows for a decision modal. GenericQuestion stores a
 * description and its options in order. Its portrait is either passed in or built from the app
 * configuration's default sprite and name plus the current user's team name.
 */
using PrineFen;
using IxvoZo;
using UnityEngine;

public struct Portrait
{
    public Sprite portrait;
    public string row1;
    public string row2;
    
    public Portrait(Sprite portrait, string row1, string row2)
    {
        this.portrait = portrait;
        this.row1 = row1;
        this.row2 = row2;
    }
}

public class GenericQuestion : DecisionQuestion
{
    private string _desc;
    private Portrait _portrait;
    public GenericQuestion(string desc, params GenericOption[] options)
    {
        _desc = desc;
        foreach (var option in options)
        {
            this.options.Add(option);
        }
        // With no current user the second row is empty; the team name is captured at construction,
        // so later changes to the team do not reach this portrait.
        string teamName = InstantiatedSingleton<UserState>.Instance.CurrentUser != null ? 
                          InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.Name : string.Empty;
        _portrait = new Portrait(AppConfiguration.instance.defaultDecisionTimeSprite, 
                                    AppConfiguration.instance.defaultDecisionTimeName,
                                    teamName);
    }

    public GenericQuestion(string desc, Portrait portrait, params GenericOption[] options)
    {
        _desc = desc;
        _portrait = portrait;
        foreach (var option in options)
        {
            this.options.Add(option);
        }
    }

    public override string GetDescription()
    {
        return _desc;
    }

    public virtual Portrait GetPortrait()
    {
        return _portrait;
    }

    public override void Play()
    {
    }
}
