/*
 * Drivers screen with two main slots and MaxNumReserveDrivers reserve slots. EnterScreen rebuilds
 * both lists from the user's team through Init and passes them to the list views. Each empty slot
 * gets a new Driver, so the views always receive a full set of slots. SwitchDriverPosition moves
 * the selected cell into a main slot.
 */
using UnityEngine;
using PrineFen;
using UnityEngine.UI;
using System.Collections.Generic;
using IxvoZo;
using MellaNo;
using DRAVINOR.Drivers;
using PrineFen.TeamMembers;
using PrineFen.Teams;
using PrineFen.Garage;

public class Drivers : NavigationScreen {

    public PlaceHolderUI titlePlaceholder;
	public MainDriversList mainDrivers;
	public ReserveDriversList reserveDrivers;
	public ScrollRect scrollView;

    private TeamMemberToolbox _tmToolbox;
    private TeamToolbox _tToolbox;
    private GarageToolbox _gToolbox;

	private List<IDriver> listMainDrivers = new List<IDriver>();
	private List<IDriver> listReservedDrivers = new List<IDriver>();

	/// <summary>
	/// Builds new lists on every call, so team changes show on re-entry. With a maximum of 3
	/// reserves and 1 hired, the reserve list holds that driver followed by two new Driver objects.
	/// A null ReserveDrivers list gives all new Drivers.
	/// </summary>
	public void Init()
	{
		listMainDrivers = new List<IDriver>();
		listReservedDrivers = new List<IDriver>();

		if(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.FirstDriver != null)
			listMainDrivers.Add(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.FirstDriver);
		else
			listMainDrivers.Add(new Driver());

		if(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.SecondDriver != null)
			listMainDrivers.Add(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.SecondDriver);
		else
			listMainDrivers.Add(new Driver());

		for(int i = 0; i < InstantiatedSingleton<TeamToolbox>.Instance.MaxNumReserveDrivers; i++)
		{
			if(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.ReserveDrivers !=null && i < InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.ReserveDrivers.Count)
				listReservedDrivers.Add(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.ReserveDrivers[i]);
			else
				listReservedDrivers.Add(new Driver());
		}
	}

    // Use this for initialization
    protected override void Awake () 
    {
        base.Awake();
        

        // Sets the translated title once the placeholder has loaded its prefab.
        titlePlaceholder.eventLoadPlaceHolder += (prefab) => 
        {
            Title title = prefab.GetComponent<Title>();
            title.titleName = Translate.l("Drivers.Title");
        };
	}

	protected override void Start () 
    {
		base.Start();
	}

	/* ScreenBase impl*/
	public override void EnterScreen ()
	{
		screenType = GameScreens.Drivers;
		base.EnterScreen ();
        Init();
		mainDrivers.InitData(listMainDrivers);
		reserveDrivers.InitData(listReservedDrivers);
	}

	public override void LeaveScreen (GameScreens newOne)
	{
		base.LeaveScreen (newOne);
	}

	public override void Refresh ()
	{
	}

	/*Navigation*/
    public void OnClick(ButtonPilot pilotBtn)
    {
    }

	/// <summary>
	/// Closes the selected cell's info panel first. toIndex is 1-based, so 1 places the cell at
	/// index 0. The scroll view then jumps to normalizedPosition (1,1).
	/// </summary>
	public void SwitchDriverPosition(int toIndex)
	{
		DriverCell aux = DriverCell.GetDriverCellSelected();
		aux.SwitchPanelInfo(false);
		mainDrivers.PutDriverInPosition(aux, toIndex-1);
		scrollView.normalizedPosition = Vector2.one;
	}
}
