/*
 * Prompts the player to refill radio orders. After preseason, on a third turn, it fires if any
 * order in the current preset has run out, and its modal leads to the radio orders screen.
 */
using PrineFen.Notifications;
using MellaNo;
using IxvoZo;
using UnityEngine;


public class RadioOrdersNotAvailableAction : TurnEventAction
{
    ANotification notify;

   
   
    public RadioOrdersNotAvailableAction() : base()
    {
    }
    
   
    public override void Init (object data)
    {
    }
    

    public override bool Condition (Turn newTurn, int currTurn)
    {
        if (currTurn > ChampionshipController.Instance.numTurnsPreseason)
        {
            // Exact type match, so a subclass of ThirdTurn wouldn't pass.
            if (newTurn.GetType() == typeof(ThirdTurn))
            {
                // The first order with Quantity 0 decides; an empty preset returns false.
                foreach (ARadioOrder ro in UserState.Instance.CurrentUser.CurrentPreset)
                {
                    if (ro.Quantity == 0)
                        return true;
                }
                return false;
            }
        }
        return false;
    }

    
    public override void Play ()
    {
        notify = new RadioOrdersNotAvailableNotify();
        NotificationsCenter.Instance.SendNotification(notify);

        ScreenManager.Instance.OpenModal (MellaNo.ModalScreens.DecisionTimeWithPortrait, new DecisionTimeData(notify.title, new GenericQuestion(notify.description, new GenericOption[] {
            new GenericOption(()=>{
                ScreenManager.Instance.ChangeScreen(GameScreens.RadioOrders, false, null, true);
			}, Translate.l("DecisionTime.Options.GoToRadioOrders", false)),

            new GenericOption(()=>{
                
            }, Translate.l("DecisionTime.Options.Ignore", false))
        })), () => EndAction ());
    }


    protected override void EndAction ()
    {
        base.EndAction ();
		
		// Marks the notification read only after the action is ended; notify is null if Play never
		// ran.
		if (notify != null)
		{
			notify.isReaded = true;
			NotificationsCenter.Instance.Flush ();
		}
    }
}
