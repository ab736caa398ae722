/*
 * A recurring turn event that tells the player a driver academy slot is free. Condition passes
 * once the team has run more than three races and a special event or track days slot is free;
 * after the first showing it also waits a random gap of turns. Play sends the notification,
 * records the turn, rerolls the gap and opens a decision modal; closing the modal marks the
 * notification read.
 */
using DradeVio;
using DradeVio.Academy;
using PrineFen.Notifications;
using MellaNo;
using IxvoZo;
using UnityEngine;

public class DriverAcademySlotAvailableAction : TurnEventAction
{
    int _lastRunTurn = -1;
    ANotification notify;

    /// <summary>
    /// False until the first Play; while it is false, the turn gap check is skipped.
    /// </summary>
    bool _firstRun = false;

    int _capTrigger = 10;

    public DriverAcademySlotAvailableAction()
    {}

    public override void Init(object data)
    {
        _lastRunTurn = InstantiatedSingleton<TurnController>.Instance.currTurn.numTurn;
        // Unity's integer Random.Range excludes the maximum, so the gap is 10 to 19 turns.
        _capTrigger = UnityEngine.Random.Range(10, 20);
    }

    public override bool Condition(Turn newTurn, int currTurn)
    {
        var totalTurns = InstantiatedSingleton<TurnController>.Instance.TotalTurns - InstantiatedSingleton<ChampionshipController>.Instance.numTurnsPreseason;

        // Example: last shown on turn 12 with a gap of 15, the event fires again from turn 28,
        // since 28 minus 12 is 16, which is greater than 15.
        if (InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.NumRaces > 3
            && (InstantiatedSingleton<DriverAcademyController>.Instance.GetNextSlotSpecialEventFree() != null
            || InstantiatedSingleton<DriverAcademyController>.Instance.GetNextSlotTrackDaysFree() != null)
            && (!_firstRun || (_lastRunTurn > -1
                           && InstantiatedSingleton<TurnController>.Instance.currTurn.numTurn - _lastRunTurn > _capTrigger)))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public override void Play()
    {
        notify = new DriverAcademySlotAvailableNotify();
        Singleton<NotificationsCenter>.Instance.SendNotification(notify);

        // Recorded before the modal opens, so the next Condition measures the gap from this turn.
        _lastRunTurn = InstantiatedSingleton<TurnController>.Instance.currTurn.numTurn;
        _firstRun = true;
        _capTrigger = UnityEngine.Random.Range(10, 20);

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

        if (notify != null)
        {
            notify.isReaded = true;
            Singleton<NotificationsCenter>.Instance.Flush();
        }
    }
}
