/*
 * Garage navigation screen that refreshes the menu bar and component graph and opens info overlays
 * for the engineer and for components. When a component overlay closes, its level is compared with
 * the level recorded when it was opened. If the level rose, an upgrade animation plays before the
 * views refresh. Otherwise the screen simply refreshes.
 */
using DRAVINOR.Garage;
using PrineFen.Academy;
using PrineFen.Garage;
using PrineFen.Teams;
using PrineFen.TeamMembers;
using MellaNo;
using IxvoZo;
using UnityEngine;
using UnityEngine.UI;

public class Garage : NavigationScreen
{
    [SerializeField] private DRAVINOR.Garage.GarageGraph garageGraph;
    [SerializeField] private DRAVINOR.Garage.GarageMenuBar menuBar;
    [SerializeField] private GarageComponentAnimationUI _animUpgrade;

    private DRAVINOR.Garage.GarageComponentData _selectedComponentData;
    private int _selectedComponentLevelOnSelection;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
    }

    /// <summary>
    /// Makes the first Refresh call return without updating. Only later calls refresh the menu bar
    /// and graph.
    /// </summary>
    private bool _firstTime = true;

    public override void EnterScreen()
    {
        screenType = GameScreens.Garage;
        base.EnterScreen();
        Refresh();
    }

    public override void LeaveScreen(GameScreens newOne)
    {
        base.LeaveScreen(newOne);
    }

    ITeam Team => InstantiatedSingleton<UserState>.Instance.CurrentUser.Team;

    public override void Refresh()
    {
        // With no current user, nothing is refreshed and _firstTime stays set.
        if (InstantiatedSingleton<UserState>.Instance.CurrentUser == null)
        {
            return;
        }

        if (_firstTime)
        {
            _firstTime = false;
            return;
        }
        menuBar.Refresh();
        garageGraph.Refresh();
    }

    public void ShowEngineerInfo()
    {
        Singleton<ScreenManager>.Instance.OpenOverlay
        (OverlayScreens.GarageInfoEngineerOverlay, Team.Engineer);
    }

    public void ShowComponentInfo(GarageComponentData data)
    {
        _selectedComponentData = data;
        // The level is stored at the moment of opening so OnOverlayclose can tell whether the
        // overlay performed an upgrade.
        _selectedComponentLevelOnSelection = _selectedComponentData.component.Level;
        Singleton<ScreenManager>.Instance.OpenOverlay
        (OverlayScreens.GarageInfoComponentOverlay, null, null, null, _selectedComponentData.component,
         OnOverlayclose);
    }

    private void OnOverlayclose()
    {
        // For example, level 2 at selection and 3 on close plays the animation. The toggles, graph
        // and component renderer refresh only after the animation finishes.
        if (_selectedComponentLevelOnSelection < _selectedComponentData.component.Level)
        {
            var cInfo = InstantiatedSingleton<GarageToolbox>.Instance.GetComponentInfo(_selectedComponentData.component);
            _animUpgrade.SetComponent(cInfo.Image, _selectedComponentData.rTransform);
                _animUpgrade.StartAnimation(() => {
                    menuBar.RefreshToggles();
                    garageGraph.Refresh();
                    _selectedComponentData.renderer.Refresh(true);
                });
        }
        else
        {
            Refresh();
        }
    }
}
