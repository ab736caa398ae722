/*
 * Prompts for a new main sponsor when none is set or the current one has no turns left. A
 * notification about the expiring sponsor is sent only when a sponsor exists.
 */
using PrineFen.Notifications;
using MellaNo;
using IxvoZo;
using UnityEngine;

public class SponsorExpireAction : TurnEventAction
{
    ANotification notify;

    SponsorExpireTurnActionData _data;

    /// <summary>
    /// Payload for Init, carrying a sponsor name.
    /// </summary>
    public struct SponsorExpireTurnActionData
    {
        public string sponsorName;
        public SponsorExpireTurnActionData(string name) {
            sponsorName = name;
        }
    }
   
    public SponsorExpireAction() : base()
    {
    }
    
   
    public override void Init (object data)
    {
        // Unboxing cast: data must be a boxed SponsorExpireTurnActionData, so the default null or
        // any other type throws.
        _data = (SponsorExpireTurnActionData)data;
    }
    

    public override bool Condition (Turn newTurn, int currTurn)
    {
        // With no main sponsor set, short-circuit || skips reading mainSponsor.turnsLeft.
        return (!SponsorState.Instance.IsMainSponsorSetted || SponsorState.Instance.mainSponsor.turnsLeft == 0);
    }

    
    public override void Play ()
    {
        // No sponsor means no notification, so notify stays null and EndAction skips the flush.
        if(SponsorState.Instance.IsMainSponsorSetted){
            notify = new SponsorExpiredNotify (SponsorState.Instance.mainSponsor);
            NotificationsCenter.Instance.SendNotification(notify);
        }

        ScreenManager.Instance.OpenModal (MellaNo.ModalScreens.DecisionTimeWithPortrait, new DecisionTimeData(Translate.l("Finance.Sponsor", false), new GenericQuestion(Translate.l("DecisionTime.Sponsor.ExpiredContract"), new GenericOption[] {
            new GenericOption(()=>{
				ScreenManager.Instance.ChangeScreen(GameScreens.Sponsor, false, null, true);
            }, Translate.l("DecisionTime.Options.GoToSponsors", false)),
            new GenericOption(()=>{
                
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
