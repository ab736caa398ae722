/*
 * Warns when the team's soft currency falls to a threshold given at creation and offers the shop.
 * The notification is marked read and flushed once the modal closes.
 */
using System;
using PrineFen.Notifications;
using MellaNo;
using IxvoZo;
using UnityEngine;

public class LowSoftCurrencyAction : TurnEventAction
{
    ANotification notify;
    float _lowCurrencyOffset;
    
   
    public LowSoftCurrencyAction() : base()
    {
    }
    
   
    public override void Init (object data)
    {
        // data is the threshold: 500 makes Condition true at 500 soft currency or less. Null
        // converts to 0, and a value Convert can't turn into a float throws here.
        _lowCurrencyOffset = Convert.ToSingle (data);
    }
    

    public override bool Condition (Turn newTurn, int currTurn)
    {
        return UserState.Instance.CurrentUser.Team.SoftCurrency <= _lowCurrencyOffset;
    }

    
    public override void Play ()
    {
        notify = new LowSoftCurrency();
        NotificationsCenter.Instance.SendNotification(notify);

        ScreenManager.Instance.OpenModal (MellaNo.ModalScreens.DecisionTimeWithPortrait, new DecisionTimeData(notify.title, new GenericQuestion(notify.description, new GenericOption[] {
            new GenericOption(()=>{
                ScreenManager.Instance.OpenOverlay(OverlayScreens.Shop);
            }, Translate.l("DecisionTime.Options.GoToShop", false)),
            new GenericOption(()=>{
                
            }, Translate.l("DecisionTime.Options.Ignore", false))
        })), () => EndAction ());
    }


    protected override void EndAction ()
    {
        base.EndAction ();
	
		// notify stays null if Play never ran; base.EndAction has already marked the action ended
		// either way.
		if (notify != null)
		{
			notify.isReaded = true;
			NotificationsCenter.Instance.Flush ();
		}
    }
}
