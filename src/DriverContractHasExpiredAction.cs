/*
 * A turn event that tells the player a driver's contract has ended. Init takes the driver, and
 * Play opens a decision modal naming that driver, with options to open the market screen or
 * ignore; closing the modal ends the action. No notification is sent, so EndAction only runs the
 * base behavior.
 */
using PrineFen.TeamMembers;
using MellaNo;
using IxvoZo;

public class DriverContractHasExpiredAction : TurnEventAction
{
    private IDriver _d;

    public DriverContractHasExpiredAction() {}

    public override void Init(object data)
    {
        // The data passed in must be an IDriver, or the cast throws.
        _d = (IDriver) data;
    }

    public override bool Condition(Turn newTurn, int currTurn)
    {
        return true;
    }

    public override void Play()
    {
        Singleton<ScreenManager>.Instance.OpenModal(
            ModalScreens.DecisionTimeWithPortrait,
            new DecisionTimeData(
                Translate.l("DecisionTime.Driver.ContractWillExpire.Title"),
                new GenericQuestion(Translate.lf("DecisionTime.Driver.ContractHasExpired.Description", _d.GetFullName(true)),
                    new GenericOption(
                        () =>
                        {
                            Singleton<ScreenManager>.Instance.ChangeScreen(GameScreens.Market, false, null, true);
                        },
                        Translate.l("Decisiontime.GoToMarket")),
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
    }
}
