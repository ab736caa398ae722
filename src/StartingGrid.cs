/*
 * Starting-grid screen that tags itself as StartingGrid on entry. On leaving it runs its own
 * transition and exit instead of the base LeaveScreen. Its remaining overrides do nothing or defer
 * to the base class.
 */
using PrineFen.TeamMembers;
using PrineFen.Teams;
using MellaNo;
using UnityEngine;
using UnityEngine.UI;

public class StartingGrid : GameScreen
{
    [SerializeField]
    private Text _circuitName;
    [SerializeField]
    private Button _goToRaceButton;
    [SerializeField]
    private GameObject _driverContainerObj;
    [SerializeField]
    private DriverContainer _driverContainerScript;
    [SerializeField]
    private ScrollRect _gridScrollRect;
    [SerializeField]
    private GameObject _gridScrollObj;

    protected override void Awake()
    {
        base.Awake();
    }

    public override void EnterScreen()
    {
        // Only sets the screen type; base.EnterScreen is not called.
        screenType = GameScreens.StartingGrid;
    }
    public override void LeaveScreen(GameScreens newOne)
    {
        _Transition();
        _Exit();
    }

    public override void Refresh()
    {
    }

    public override void SetObjectData(object data)
    {
    }

    public override void Back()
    {
        base.Back();
    }
}
