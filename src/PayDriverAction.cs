/*
 * After preseason, stops the player when the team has fewer than two drivers, test drivers
 * included. It offers either the test driver choice or the market, and the modal has no ignore
 * option.
 */
using PrineFen.Notifications;
using MellaNo;
using IxvoZo;
using UnityEngine;

public class PayDriverAction : TurnEventAction
{
    #region implemented abstract members of TurnEventAction

    ANotification notify;

   
    public override void Init (object data)
    {
    }


    public override bool Condition (Turn newTurn, int currTurn)
    {
        // Preseason turns, up to and including numTurnsPreseason, never fire.
        if (currTurn <= ChampionshipController.Instance.numTurnsPreseason)
            return false;

        // One active driver plus a first test driver gives 2, so no prompt; one active driver
        // alone gives 1 and fires.
        int nDrivers = UserState.Instance.CurrentUser.Team.ActiveDrivers.Count;
        if (UserState.Instance.CurrentUser.Team.FirstTestDriver != null)
            nDrivers++;
        if (UserState.Instance.CurrentUser.Team.SecondTestDriver != null)
            nDrivers++;

        if (nDrivers < 2)
            return true;
        return false;
    }


    public override void Play ()
    {
        notify = new PayDriverNotify();
        NotificationsCenter.Instance.SendNotification(notify);
        // Closing the modal runs EndAction, which marks the notification read and flushes the
        // center.
        ScreenManager.Instance.OpenModal(ModalScreens.DecisionTimeWithPortrait, new DecisionTimeData(notify.title, new GenericQuestion(notify.description, new GenericOption[] {
            new GenericOption(() => {
                ScreenManager.Instance.ChangeScreen(GameScreens.TestDriverChoice, false, null, true);
            }, Translate.l("DecisionTime.PayDrivers", false)),
            new GenericOption (() => {
                ScreenManager.Instance.ChangeScreen(GameScreens.Market, false, null, true);
            }, Translate.l("Decisiontime.GoToMarket", false))}), false), () => EndAction());
    }


    protected override void EndAction ()
    {
        base.EndAction ();

        if (notify != null)
        {
            notify.isReaded = true;
            NotificationsCenter.Instance.Flush ();
        }
    }
   
    #endregion
}
