/*
 * A turn event shown when drivers are not paid, at three levels. Init takes the level, and Play
 * picks the modal text and first button from it; for BAD, Play also calls the teams controller's
 * ForceDriversContractLengthNotPayed on the player's team. The first option opens the shop overlay
 * for the warnings or the drivers screen for BAD. The second is a cancel that does nothing, and
 * closing the modal ends the action.
 */
using DradeVio;
using DradeVio.Teams;
using PrineFen.TeamMembers;
using MellaNo;
using IxvoZo;
using UnityEngine;

public class NoPayedDriverAction : TurnEventAction
{
    public enum NoPayDriverActionType
    {
        WARN1,
        WARN2,
        BAD
    }

    private NoPayDriverActionType _type;

    public NoPayedDriverAction()
    {
    }

    public override void Init(object data)
    {
        // data must be a boxed NoPayDriverActionType value.
        _type = (NoPayDriverActionType)data;
    }

    public override bool Condition(Turn newTurn, int currTurn)
    {
        return true;
    }

    public override void Play()
    { 
        // The defaults match WARN1, so the texts are set even if _type holds a value outside the
        // enum.
        string description = Translate.l("DecisionTime.NotPayedDriver.Warn1.Description");
        string ButtonText = Translate.l("DecisionTime.Options.GoToShop");
        switch (_type)
        {
            case NoPayDriverActionType.WARN1:
                description = Translate.l("DecisionTime.NotPayedDriver.Warn1.Description");
                ButtonText = Translate.l("DecisionTime.Options.GoToShop");
                break;
            case NoPayDriverActionType.WARN2:
                description = Translate.l("DecisionTime.NotPayedDriver.Warn2.Description");
                ButtonText = Translate.l("DecisionTime.Options.GoToShop");
                break;
            case NoPayDriverActionType.BAD:
                // Runs while the modal is being prepared, before the player picks anything, so
                // cancelling does not undo it.
                InstantiatedSingleton<TeamsController>.Instance.ForceDriversContractLengthNotPayed(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team);
                description = Translate.l("DecisionTime.NotPayedDriver.Bad.Description");
                ButtonText = Translate.l("DecisionTime.Options.GoToDrivers");
                break;
        }

        Singleton<ScreenManager>.Instance.OpenModal(ModalScreens.DecisionTimeWithPortrait,
            new DecisionTimeData(Translate.l("DecisionTime.NotPayedDriver.Title"), new GenericQuestion(description,
                new GenericOption(() =>
                {
                    // _type is read when the button is clicked, from the field set by Init.
                    if (_type == NoPayDriverActionType.BAD)
                    {
                        Singleton<ScreenManager>.Instance.ChangeScreen(GameScreens.Drivers, false, null, true);
                    }
                    else
                    {
                        Singleton<ScreenManager>.Instance.OpenOverlay(OverlayScreens.Shop);
                    }
                }, ButtonText),
                new GenericOption(() =>
                {
                }, Translate.l("Generic.Cancel")))), () =>
            {
                EndAction();
            });
    }

    protected override void EndAction()
    {
        base.EndAction();
    }
}
