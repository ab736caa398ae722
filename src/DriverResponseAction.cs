/*
 * A turn event that reports a driver's answer to a contract offer. Init takes a
 * DriverResponseActionData; Play sends a notification for that driver and answer, then opens the
 * contract response overlay as accepted or rejected. When the overlay closes, EndAction marks the
 * notification read and flushes the notification center.
 */
using PrineFen.Notifications;
using PrineFen.TeamMembers;
using MellaNo;
using IxvoZo;

public class DriverResponseAction : TurnEventAction
{
    private ANotification notify;
    private DriverResponseActionData _data;

    public DriverResponseAction()
    {
    }

    public override void Init(object data)
    {
        // This is an unboxing cast: data must be a DriverResponseActionData and not null.
        _data = (DriverResponseActionData)data;
    }

    public override bool Condition(Turn newTurn, int currTurn)
    {
        return true;
    }

    public override void Play()
    {
        notify = new DriverResponseNotify(_data.driver, _data.response);
        Singleton<NotificationsCenter>.Instance.SendNotification(notify);

        // The two branches differ only in the status given to the overlay.
        if (_data.response)
        {
            Singleton<ScreenManager>.Instance.OpenOverlay(OverlayScreens.ContractResponseOverlay, null, null,
                () =>
                {
                    EndAction();
                }, new ContractResponseOverlay.ContractResponseOverlayData(_data.driver, ContractResponseOverlay.ContractSatus.ACCEPTED));
        }
        else
        {
            Singleton<ScreenManager>.Instance.OpenOverlay(OverlayScreens.ContractResponseOverlay, null, null,
                () =>
                {
                    EndAction();
                }, new ContractResponseOverlay.ContractResponseOverlayData(_data.driver, ContractResponseOverlay.ContractSatus.REJECTED));
        }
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

/// <summary>
/// Payload for DriverResponseAction: the driver, and whether they accepted (true) or rejected
/// (false).
/// </summary>
public struct DriverResponseActionData
{
    public IDriver driver;
    public bool response;

    public DriverResponseActionData(IDriver _driver, bool _response)
    {
        driver = _driver;
        response = _response;
    }
}
