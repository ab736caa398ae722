/*
 * A turn event that announces a driver's retirement. Play sends a retirement notification and a
 * sponsor expired notification for the current main sponsor. It then opens a decision modal using
 * the retirement notification's title, description and portrait, offering the market screen or
 * ignore. Closing the modal runs EndAction.
 */
using DradeVio.Academy;
using PrineFen;
using PrineFen.Notifications;
using PrineFen.TeamMembers;
using MellaNo;
using IxvoZo;
using UnityEngine;

public class DriverRetiredAction : TurnEventAction
{
    ANotification notify;
    private IDriver _driver;

    public DriverRetiredAction() {}

    public override void Init(object data)
    {
        // The data must be the retiring IDriver; the cast throws on any other type.
        _driver = (IDriver) data;
    }

    public override bool Condition(Turn newTurn, int currTurn)
    {
        return true;
    }
    
    public override void Play()
    {
        notify = new DriverRetiredNotify(_driver);
        Singleton<NotificationsCenter>.Instance.SendNotification(notify);
        Singleton<NotificationsCenter>.Instance.SendNotification(new SponsorExpiredNotify(InstantiatedSingleton<SponsorState>.Instance.mainSponsor));

        Singleton<ScreenManager>.Instance.OpenModal(
            ModalScreens.DecisionTimeWithPortrait, 
            new DecisionTimeData(
                notify.title, 
                new GenericQuestion(
                    notify.description,
                    new Portrait(notify.portrait, notify.portraitTitle, notify.portraitSubtitle),
                    new GenericOption(
                        () => 
                        {
                            Singleton<ScreenManager>.Instance.ChangeScreen(GameScreens.Market, false, null, true);
                        },
                        Translate.l("DecisionTime.Options.GoToMarket")),
                    new GenericOption(
                        () => 
                        {},
                        Translate.l("DecisionTime.Options.Ignore")
                    )
                )), 
            () =>
            {
                EndAction();
            });
    }

    protected override void EndAction()
    {
        base.EndAction();

        // Only the retirement notification is marked read; the sponsor notification is not
        // referenced after it is sent.
        if (notify != null)
        {
            notify.isReaded = true;
            Singleton<NotificationsCenter>.Instance.Flush();
        }
    }
}
