/*
 * A turn event that warns that a driver's contract is about to run out. Init takes the driver;
 * Play builds a decision modal showing the driver's full name and remaining contract length, with
 * options to open the drivers screen or ignore, and ends the action when the modal closes.
 */
using PrineFen.TeamMembers;
using MellaNo;
using IxvoZo;

public class DriverContractWillExpireAction : TurnEventAction
{
    private IDriver _d;

    public DriverContractWillExpireAction() {}

    public override void Init(object data)
    {
        _d = (IDriver) data;
    }

    public override bool Condition(Turn newTurn, int currTurn)
    {
        return true;
    }

    public override void Play()
    {
        // With no contract length left there is nothing to warn about, so the action ends at once
        // without opening the modal.
        if (_d.ContractLength == 0)
        {
            EndAction();
            return;
        }

        Singleton<ScreenManager>.Instance.OpenModal(
            ModalScreens.DecisionTimeWithPortrait,
            new DecisionTimeData(
                Translate.l("DecisionTime.Driver.ContractWillExpire.Title"),
                new GenericQuestion(Translate.lf("DecisionTime.Driver.ContractWillExpire.Description", _d.GetFullName(true), _d.ContractLength),
                    new GenericOption(
                        () =>
                        {
                            Singleton<ScreenManager>.Instance.ChangeScreen(GameScreens.Drivers, false, null, true);
                        },
                        Translate.l("DecisionTime.Options.GoToDrivers")),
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
