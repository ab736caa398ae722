/*
 * Switches between a Team tab and a History tab through _screen and Refresh, and shows either the
 * create or the edit controls according to _editMode. SaveTeamData reads the name and logo from
 * the main section and the color code from the color picker. It then builds a new team or reuses
 * the user's team, stores it on the user, registers it with TeamsController, saves it and moves
 * on. The picker sends "LiveryColorSelect" messages to LiveryColorSelect for a live preview. On
 * the first launch, Awake also shows the screen's startup tooltip.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using PrineFen.Teams;

using MellaNo;
using DRAVINOR.MyTeam;

/// <summary>
/// Team creation and editing screen with Team and History tabs. _editMode comes from SetObjectData:
/// true edits the user's current team, false creates a new one, null edits the team if there is one.
/// </summary>
public class MyTeam : NavigationScreen
{
	#region INSPECTOR
	[Header("Main Section")]
	[SerializeField]
	private GameObject backButton;
	[SerializeField]
	private GameObject createButton;
	[SerializeField]
	private GameObject menuButtonsPanel;

    [Header("My Team Section")]
    [SerializeField]
    [Space]
	private MyTeamMainSection mainSection;
	[SerializeField]
	private GameObject myTeamButton;
	[SerializeField]
	private GameObject myTeamButtonSelection;

    [SerializeField]
    private MyTeamColorPickerSection colorPickerSection;

	[Header("History Section")]
	[SerializeField]
	private MyTeamHistorySection historySection;
	[SerializeField]
	private GameObject historyButton;
	[SerializeField]
	private GameObject historyButtonSelection;
	#endregion

	#region INTERNAL
	private bool _editMode;
	#endregion

	private enum MyTeamScreen
	{
		Team,
		History,
	}

	private MyTeamScreen _screen;

	#region EXTERNAL
	protected override void Awake()
	{
		base.Awake ();
		
		if(IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser.FirstLaunch)
		{
			StartupMessage();
		}
	}

	private void StartupMessage()
	{
		List<TooltipPopup> tPopups = IxvoZo.InstantiatedSingleton<TooltipController>.Instance.GetTTPPFromScreen("MyTeam");
		
		// Takes the first tooltip for this screen whose Startup flag is true. It is anchored to
		// the scene object named "TT" plus its Id, so Id 5 looks for "TT5".
		TooltipPopup tPopup = tPopups.Find(x => { bool a = true;return x.Startup == a;});
		
		IxvoZo.InstantiatedSingleton<TooltipController>.Instance.CreatePopup(tPopup.Id, GameObject.Find("TT" + tPopup.Id));
	}

	public override void EnterScreen()
	{
		screenType = GameScreens.MyTeam;
		
		base.EnterScreen();

        // The color picker is hidden each time the screen opens, and the screen always reopens on
        // the Team tab.
        colorPickerSection.gameObject.SetActive(false);

		_screen = MyTeamScreen.Team;

		Refresh ();
	}

	public override void LeaveScreen(GameScreens newOne)
	{
		base.LeaveScreen (newOne);
	}

	/// <summary>
	/// _editMode comes from SetObjectData. For each tab, either its plain button or its
	/// selected-state variant is shown, and only the visible section is refreshed.
	/// </summary>
	public override void Refresh()
	{
		menuButtonsPanel.SetActive(_editMode);
		createButton.SetActive(!_editMode);
		backButton.SetActive(_editMode);

		myTeamButton.SetActive(_screen != MyTeamScreen.Team);
		myTeamButtonSelection.SetActive(_screen == MyTeamScreen.Team);

		mainSection.gameObject.SetActive(_screen == MyTeamScreen.Team);

		if (_screen == MyTeamScreen.Team) mainSection.Refresh();

		historyButton.SetActive(_screen != MyTeamScreen.History);
		historyButtonSelection.SetActive(_screen == MyTeamScreen.History);

		historySection.gameObject.SetActive(_screen == MyTeamScreen.History);

		if (_screen == MyTeamScreen.History) historySection.Refresh ();
	}
	#endregion

	#region IO
	public void SaveTeamData()
	{
		// An empty name saves nothing and shows a translated error modal instead.
		if (mainSection.TeamName.Length > 0)
		{
			ITeam team = null;
			
			if (!_editMode)
			{
                // A new team gets three random Tier1 driver bases for the first, second and
                // reserve seats, all passed to GenerateTeam as rookies.
                DriverDataItem driver1 = IxvoZo.InstantiatedSingleton<DriversDataConfigurator>.Instance.GetRandomDriverBase (ChampionshipLevel.Tier1, 1, 1);
                DriverDataItem driver2 = IxvoZo.InstantiatedSingleton<DriversDataConfigurator>.Instance.GetRandomDriverBase(ChampionshipLevel.Tier1, 1, 1);
				DriverDataItem reserveDriver = IxvoZo.InstantiatedSingleton<DriversDataConfigurator>.Instance.GetRandomDriverBase (ChampionshipLevel.Tier1, 1, 1);

				team = IxvoZo.InstantiatedSingleton<TeamToolbox>.Instance.GenerateTeam (driver1, driver2, reserveDriver, PrineFen.TeamMembers.ExperienceType.Rookie, PrineFen.TeamMembers.ExperienceType.Rookie, PrineFen.TeamMembers.ExperienceType.Rookie, 1, string.Empty, null, false, ChampionshipLevel.Tier1);

                team.LiveryColorCode = AppConfiguration.instance.liveryColors[0].code;
                // Each generated driver starts at its base salary and is owned by the user, and
                // each salary is booked as a SalaryOut cash movement with FinanceController.
                team.FirstDriver.CurrentSalary = team.FirstDriver.Salary;
                team.SecondDriver.CurrentSalary = team.SecondDriver.Salary;
				team.FirstDriver.ContractStatus = PrineFen.TeamMembersMarket.ContractStatus.OwnedByUser;
				team.SecondDriver.ContractStatus = PrineFen.TeamMembersMarket.ContractStatus.OwnedByUser;

				IxvoZo.InstantiatedSingleton<DradeVio.Finance.FinanceController>.Instance.AddCashMovement(CashMovementAction.SalaryOut(team.FirstDriver.CurrentSalary));
				IxvoZo.InstantiatedSingleton<DradeVio.Finance.FinanceController>.Instance.AddCashMovement(CashMovementAction.SalaryOut(team.SecondDriver.CurrentSalary));
                for (int i = 0; i < team.ReserveDrivers.Count; i++)
                {
                    team.ReserveDrivers[i].CurrentSalary = team.ReserveDrivers[i].Salary;
					team.ReserveDrivers[i].ContractStatus = PrineFen.TeamMembersMarket.ContractStatus.OwnedByUser;
					IxvoZo.InstantiatedSingleton<DradeVio.Finance.FinanceController>.Instance.AddCashMovement(CashMovementAction.SalaryOut(team.ReserveDrivers [i].CurrentSalary));
                }

                
			}
			else
			{
				// Edit mode changes the user's existing team in place.
				team = IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser.Team;
			}
			
			// Applied in both modes, so the picker's TeamColorCode decides the saved livery.
			team.Name = mainSection.TeamName;
			team.Logo = mainSection.TeamLogoCode;
        	team.LiveryColorCode = colorPickerSection.TeamColorCode;
			
			// The team is set on the user, registered as a turnable element and then saved, in
			// that order.
			IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser.SetTeam(team);
			IxvoZo.InstantiatedSingleton<DradeVio.Teams.TeamsController>.Instance.AddTurnableElement (IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser.Team);
			IxvoZo.InstantiatedSingleton<DradeVio.Teams.TeamsController>.Instance.SaveUserTeam ();
			
			// Editing returns to the previous screen, while a new team goes on to championship
			// selection.
			if (_editMode)
			{
				Back ();
			}
			else
			{
				IxvoZo.Singleton<ScreenManager>.Instance.ChangeScreen(GameScreens.ChampionshipSelection, false, null, true);
			}
		}
		else
		{
			IxvoZo.Singleton<ScreenManager>.Instance.OpenModal(ModalScreens.GenericMessageModal, new DRAVINOR.GenericModalMessage.GenericModalMessageVO (Translate.l("Generic.Error"), Translate.l("my_team.enter_team_name"), "OK", null));
		}
	}

	public void MyTeamClick()
	{
		_screen = MyTeamScreen.Team;

		Refresh ();
	}

    public void ShowZoom()
    {
        IxvoZo.Singleton<ScreenManager>.Instance.ChangeScreen(GameScreens.MyTeamCarZoom, false, null, true);
    }
    
    /// <summary>
    /// The section has to be active before Open runs, since Open rebuilds the list and starts the
    /// slide-in tween.
    /// </summary>
    public void ShowColorPicker()
	{
        colorPickerSection.gameObject.SetActive(true);

        colorPickerSection.Open();
	}

    /// <summary>
    /// Only recolors the 3D car preview. The code that gets saved comes from
    /// colorPickerSection.TeamColorCode.
    /// </summary>
    public void LiveryColorSelect(LiveryColorData data)
    {
        Car3DUI.Instance.Colorize(data.code);
    }

	public void HistoryClick()
	{
		_screen = MyTeamScreen.History;

		Refresh ();
	}
	
	public override void SetObjectData (object data)
	{
		// A null argument edits the user's team when there is one, else creates one. A non-bool
		// argument throws on the cast.
		_editMode = data != null ? (bool)data : Team != null;
	}
	#endregion

	#region PROPERTIES
	private ITeam Team
	{
		get { return IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser.Team; }
	}
	#endregion
}
