/*
 * From turn 4 on and outside the tutorial, sends the player to the sponsor screen when a secondary
 * sponsor slot is empty or expired. Unlike SponsorExpireAction, it sends no notification.
 */
using PrineFen.Notifications;
using MellaNo;
using IxvoZo;
using UnityEngine;

public class SecondarySponsorExpireAction : TurnEventAction
{
    ANotification _notifySecondarySponsor;

   
    public SecondarySponsorExpireAction() : base()
    {
    }

    
    public override bool Condition (Turn newTurn, int currTurn)
    {
        // Short-circuit || reads turnsLeft only when both slots report set; with either slot
        // unset, the expression is already true. E.g. turn 3 never fires.
        return (!UserState.Instance.CurrentUser.TutorialActive && currTurn >= 4 &&
            (!SponsorState.Instance.IsConstructorSponsorSetted || !SponsorState.Instance.IsDriverSponsorSetted ||
                SponsorState.Instance.secondarySponsorConstructor.turnsLeft == 0 || SponsorState.Instance.secondarySponsorPilot.turnsLeft == 0));
    }

    
    public override void Play ()
    {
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
    }
}
