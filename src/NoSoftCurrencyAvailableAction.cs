/*
 * Shows a shop prompt when the team's soft currency is exactly zero, backed by a notification that
 * is marked read and flushed when the modal closes.
 */
using PrineFen.Notifications;
using MellaNo;
using IxvoZo;
using UnityEngine;

public class NoSoftCurrencyAvailableAction : TurnEventAction
{
    ANotification notify;

    
   
    public NoSoftCurrencyAvailableAction() : base()
    {
    }
    
   
    public override void Init (object data)
    {
    }
    

    public override bool Condition (Turn newTurn, int currTurn)
    {
        // Exact zero, with no threshold as in LowSoftCurrencyAction: a balance of 1, or a negative
        // one, doesn't fire.
        return UserState.Instance.CurrentUser.Team.SoftCurrency == 0;
    }

    
    public override void Play ()
    {
        notify = new NoSoftCurrencyAvailableNotify();
        NotificationsCenter.Instance.SendNotification(notify);
        
        ScreenManager.Instance.OpenModal (MellaNo.ModalScreens.DecisionTimeWithPortrait, new DecisionTimeData(notify.title, new GenericQuestion(notify.description, new GenericOption[] {
            new GenericOption(()=>{
                ScreenManager.Instance.OpenOverlay(OverlayScreens.Shop);
            }, Translate.l("DecisionTime.Options.GoToShop")),
            new GenericOption(()=>{
            }, Translate.l("DecisionTime.Options.Ignore"))
        })), () => EndAction ());
    }


    protected override void EndAction ()
    {
        base.EndAction ();
		
		// notify is null until Play runs; this guard keeps EndAction from touching a missing
		// notification.
		if (notify != null)
		{
			notify.isReaded = true;
			NotificationsCenter.Instance.Flush ();
		}
    }
}
