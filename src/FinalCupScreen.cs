/*
 * A game screen with no content logic of its own. It sets its screen type on entry and plays the
 * base transition and exit when left.
 */
using PrineFen.Teams;
using PrineFen.TeamMembers;
using MellaNo;
using DRAVINOR.SponsorObjectiveResultModal;
using IxvoZo;
using UnityEngine;
using UnityEngine.UI;


public class FinalCupScreen : GameScreen
{
    protected override void Awake()
    {
        base.Awake();
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public override void EnterScreen()
    {
        screenType = GameScreens.FinalCupScreen;
    }

    /// <summary>
    /// The new screen is ignored. Leaving always runs the transition followed by the exit.
    /// </summary>
    public override void LeaveScreen(GameScreens newOne)
    {
        _Transition();
        _Exit();
    }

    public override void Refresh()
    {
    }

    public override void SetObjectData(object data)
    {
    }

    public override void Back()
    {
        base.Back();
    }
}
