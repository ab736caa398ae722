/*
 * Race pit wall overlay for the player's car. Awake wires the behaviour and tyre buttons to the
 * selection handlers and sets the pit-in and stay-out state and the lap counter. EnterScreen
 * highlights the car's current choices and refreshes the sub-panels. The car is only changed by
 * Confirm, which writes the selected behaviour, tyres and pit flag and closes the overlay. Confirm
 * and Cancel both set the race to STARTED unless it is still STARTING.
 */
using UnityEngine;
using UnityEngine.UI;
using MellaNo;
using DRAVINOR.PitWallRace;
using DRAVINOR.PitWallQual;
using IxvoZo;
using PrineFen.Teams;
using PrineFen.TeamMembers;
using PrineFen.Garage;
using PrineFen;

public class PitWallRace : OverlayScreen
{
	[SerializeField] private DriverBehaviorButton[] _behaviors;
	[SerializeField] private TyreSelectionButton[] _tyresSelect;
	[SerializeField] private PitWallRaceTabBtn _pitInBtn;
	[SerializeField] private Text _lapsCounter;
	[SerializeField] private PitWallRaceTabBtn _stayOutBtn;
	[SerializeField] private Text _pitTimeText;
	[SerializeField] private PitWallQualDriverInfo _driverInfo;
	[SerializeField] private PitWallRaceInfoPanel _raceInfoPanel;
	[SerializeField] private PitWallRaceLapTimesPanel _lapTimesPanel;

	/// <summary>
	/// Reads RaceManagerialManager's CurrentPlayerCar, so that car must already exist when this
	/// overlay awakes.
	/// </summary>
	void Awake ()
	{

		for(int i = 0; i < _behaviors.Length; i++)
		{
			_behaviors[i].OnSelect = OnDriverBehaviorSelect;
		}

		for(int i = 0; i < _tyresSelect.Length; i++)
		{
			_tyresSelect[i].OnSelect = OnTyreSelect;
		}
		_stayOutBtn.activeOnStart = !SceneSingleton<RaceManagerialManager>.Instance.CurrentPlayerCar.isGoingBox;
		_pitInBtn.activeOnStart = SceneSingleton<RaceManagerialManager>.Instance.CurrentPlayerCar.isGoingBox;
		// The lap counter is written only here, e.g. lap 12 of 50 shows 12/50; EnterScreen does
		// not update it.
		_lapsCounter.text = SceneSingleton<RaceManagerialManager>.Instance.CurrentPlayerCar.CurrentLap+"/"+SceneSingleton<RaceManagerialManager>.Instance.numLaps;
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/* ScreenBase impl*/
	public override void EnterScreen ()
	{
		AudioConfiguration.instance.pitwall.Play();
		screenType = OverlayScreens.PitWallRace;
		_HighlightSelectedBehavior();
		// Shows the car's current pit stop time with an s suffix, e.g. 2.4s.
		_pitTimeText.text = SceneSingleton<RaceManagerialManager>.Instance.CurrentPlayerCar.GarageCar.pitStopTime.currValue.ToString()+"s";

		_driverInfo.Driver =  SceneSingleton<RaceManagerialManager>.Instance.CurrentPlayerCar.Driver;
		_raceInfoPanel.Refresh();
		_lapTimesPanel.Refresh();
	}

	public override void EnterAnimationComplete ()
	{
		_CheckTutorial();
	}

	/// <summary>
	/// Only in tutorial mode, shows tooltip pu5 anchored to the GameObject named TT plus its id. In
	/// pu5's callback, after CallWaitFrameCoroutine's delay of 5, it shows pu6 the same way.
	/// </summary>
	private void _CheckTutorial()
	{
		if(InstantiatedSingleton<UserState>.Instance.CurrentUser.TutorialActive)
		{
			TooltipPopup tt = InstantiatedSingleton<TooltipController>.Instance.GetTTPPFromId("pu5");

			InstantiatedSingleton<TooltipController>.Instance.CreatePopup(tt.Id, GameObject.Find("TT"+tt.Id),()=>
				{
					Utils.CallWaitFrameCoroutine(()=>
					{
						tt = InstantiatedSingleton<TooltipController>.Instance.GetTTPPFromId("pu6");
						InstantiatedSingleton<TooltipController>.Instance.CreatePopup(tt.Id, GameObject.Find("TT"+tt.Id), null);
					},5,this);
				});

		}
	}

	public override void LeaveScreen ()
	{
		AudioConfiguration.instance.pitwall.Stop(0);
	}

	/// <summary>
	/// Works like radio buttons: the button matching type is selected and all others are
	/// unselected.
	/// </summary>
	private void OnDriverBehaviorSelect(DriverBehaviorType type)
	{
		for (int i = 0; i < _behaviors.Length; i++)
		{
			if(type == _behaviors[i].TypeButton)
			{
				_behaviors[i].Select();
			}
			else
			{
				_behaviors[i].Unselect();
			}
		}
	}
	
	private void OnTyreSelect(CompoundType type)
	{
		for (int i = 0; i < _tyresSelect.Length; i++)
		{
			if(type == _tyresSelect[i].TypeButton)
			{
				_tyresSelect[i].Select();
			}
			else
			{
				_tyresSelect[i].Unselect();
			}
		}
	}

	/// <summary>
	/// The tyre highlight uses NextTyres when it is set and falls back to SettedTyres when it is
	/// null.
	/// </summary>
	private void _HighlightSelectedBehavior()
	{
		Tyres currTyre = SceneSingleton<RaceManagerialManager>.Instance.CurrentPlayerCar.NextTyres;
		ManagerialCar currCar = SceneSingleton<RaceManagerialManager>.Instance.CurrentPlayerCar;
	

		for (int i = 0; i < _behaviors.Length; i++)
		{
			if (currCar.DriverBehavior.Type == _behaviors[i].TypeButton)
	   		{
	   			_behaviors[i].Select ();
	   		}
	   else
	   		{
	   			_behaviors[i].Unselect ();
	   		}
		}

		for (int i = 0; i < _tyresSelect.Length; i++)
		{
			if (currTyre != null && currTyre.compound == _tyresSelect[i].TypeButton)
			{
				_tyresSelect[i].Select();
			}
			else if(currTyre == null && currCar.SettedTyres.compound == _tyresSelect[i].TypeButton)
	   		{
	   			_tyresSelect[i].Select ();
	   		}
	   else
	   		{
	   			_tyresSelect[i].Unselect ();
	   		}
		}

	}
	
	/// <summary>
	/// For each group, only the first selected button is applied, then the loop breaks. Tyres are
	/// applied only when pit-in is active. With stay out, isGoingBox is cleared and NextTyres is
	/// left unchanged.
	/// </summary>
	public void Confirm()
	{
		for (int i = 0; i < _behaviors.Length; i++)
		{
			if (_behaviors[i].IsSelected)
			{
				SceneSingleton<RaceManagerialManager>.Instance.CurrentPlayerCar.DriverBehavior = DriverBehavior.Make (_behaviors[i].TypeButton);
				break;
			}
		}

		if(_pitInBtn.IsActive)
		{
			for (int i = 0; i < _tyresSelect.Length; i++)
			{
				if (_tyresSelect[i].IsSelected)
				{
					SceneSingleton<RaceManagerialManager>.Instance.CurrentPlayerCar.NextTyres = TyresFactory.Make(_tyresSelect[i].TypeButton);
					break;
				}
			}
			SceneSingleton<RaceManagerialManager>.Instance.CurrentPlayerCar.isGoingBox = true;
		}else{
			SceneSingleton<RaceManagerialManager>.Instance.CurrentPlayerCar.isGoingBox = false;
		}

		Singleton<ScreenManager>.Instance.CloseOverlay (true);
		// A race still in STARTING keeps that state; any other state becomes STARTED.
		if(SceneSingleton<RaceManagerialManager>.Instance.CurrentState != RaceState.STARTING)
		{
			SceneSingleton<RaceManagerialManager>.Instance.CurrentState = RaceState.STARTED;
		}
	}

	/// <summary>
	/// Discards the button choices without touching the car, but closes the overlay and sets the
	/// race state the same way as Confirm.
	/// </summary>
	public void Cancel()
	{
		Singleton<ScreenManager>.Instance.CloseOverlay (true);
		if(SceneSingleton<RaceManagerialManager>.Instance.CurrentState != RaceState.STARTING)
		{
			SceneSingleton<RaceManagerialManager>.Instance.CurrentState = RaceState.STARTED;
		}
	}

	public void OnStayOutBtn ()
	{
	}

	public void OnPitStopBtn ()
	{
	}
}
