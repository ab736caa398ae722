/*
 * A turn event that sends a driver academy notification and shows it in a decision modal whose
 * options open the academy screen or do nothing. Init takes no data and Condition always passes.
 * When the modal closes, EndAction finishes the turn action, then marks the notification read and
 * flushes the notification center.
 */
using PrineFen.Notifications;
using MellaNo;
using IxvoZo;

public class DriverAcademyEndTraninigAction : TurnEventAction
{
    ANotification notify;

    public DriverAcademyEndTraninigAction()
    {}

    public override void Init(object data)
    {
    }

    public override bool Condition(Turn newTurn, int currTurn)
    {
        return true;
    }

    public override void Play()
    {
        // The notification is created first because its title and description fill the modal
        // below.
        notify = new DriverAcademyEventNotify();
        Singleton<NotificationsCenter>.Instance.SendNotification(notify);

        Singleton<ScreenManager>.Instance.OpenModal(
            ModalScreens.DecisionTimeWithPortrait,
            new DecisionTimeData(
                notify.title,
                new GenericQuestion(
                    notify.description,
                    new GenericOption(
                        () =>
                        {
                            Singleton<ScreenManager>.Instance.ChangeScreen(GameScreens.DriverAcademy, false, null, true);
                        },
                        Translate.l("DecisionTime.Options.GoToAcademy")),
                    new GenericOption(
                        () => { },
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

        // Null when EndAction runs before Play has created the notification.
        if (notify != null)
        {
            notify.isReaded = true;
            Singleton<NotificationsCenter>.Instance.Flush();
        }
    }
}
