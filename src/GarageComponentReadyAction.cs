/*
 * Tells the player a garage component is ready. Play sends a notification and opens a two-choice
 * modal; closing the modal ends the action and marks the notification read.
 */
using PrineFen.Notifications;
using MellaNo;
using IxvoZo;
using UnityEngine;

public class GarageComponentReadyAction : TurnEventAction
{

	ANotification notify;
    
	public GarageComponentReadyAction() : base()
    {
    }
    
   
    public override void Init (object data)
    {
    }
    
    
    public override bool Condition (Turn newTurn, int currTurn)
    {
		// Always true, so a registered instance is queued on the next CheckActions and, being
		// non-repeatable, is then dropped from the table.
		return true;
    }
     
    
    public override void Play ()
    {
		notify = new GarageComponentReadyNotify ();
		NotificationsCenter.Instance.SendNotification(notify);

		ScreenManager.Instance.OpenModal (MellaNo.ModalScreens.DecisionTimeWithPortrait, new DecisionTimeData(notify.title, new GenericQuestion(notify.description, new GenericOption[] {
			new GenericOption(()=>{
				ScreenManager.Instance.ChangeScreen(GameScreens.Garage, false, null, true);
			}, Translate.l("DecisionTime.Options.GoToGarage", false)),
			new GenericOption(()=>{
				// Ignore drops any entry still queued under this action's id; NextAction has
				// already dequeued this instance before calling Play.
				TurnController.Instance.RemoveTurnActionQueue(idAction);
			}, Translate.l("DecisionTime.Options.Ignore", false))
		})), () => EndAction ());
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
}
