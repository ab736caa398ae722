/*
 * Main hub screen between races. Awake fills the championship and tier labels and hides the 3D car
 * image. Start then either runs the post-race steps and advances the turn, or shows the current
 * turn, and fades the car in. EnterScreen shows tutorial tooltips and starts a coroutine that runs
 * pending turn actions while nothing is open over the dashboard. PlayNextTurn and _ShowButtonNext
 * keep the turn button, month and constructor rank in step with currTurn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using MellaNo;
using IxvoZo;
using DradeVio.Teams;
using DRAVINOR.GenericModalMessage;

public class Dashboard : NavigationScreen
{
    /// <summary>
    /// Static, so it keeps its value across scene loads. Start clears it after the post-race steps,
    /// so those steps run once per race.
    /// </summary>
    public static bool returningFromRace = false;

    /// <summary>
    /// Dashboard buttons that LockButton matches by GameObject name. Each entry must have a Button
    /// component.
    /// </summary>
    public List<GameObject> la = new List<GameObject>();

	public Button turnButton;
	[SerializeField] private Text _season;
	[SerializeField] private Text _rank;
	[SerializeField] private Text _title;
	[SerializeField] private Text _subTitle;
	[SerializeField] private RawImage _car3d;
	protected Turn currTurn;
	private bool _alreadyEnter = false;
	private List<TooltipPopup> listTTScreen;
	private bool playingMusic = false;
	/// <summary>
	/// Handle to the running _TurnActionsRun loop, kept so EnterScreen can stop it before starting
	/// a new one.
	/// </summary>
	private Coroutine _turnActionsRoutine;

    static private bool _firstLaunch = true;

	protected override void Awake()
	{
		base.Awake();
		_title.text = InstantiatedSingleton<ChampionshipController>.Instance.championShipName;
		_subTitle.text = AppConfiguration.instance.GetTierName(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.Tier);
		// Alpha is set to 0 here and tweened back to 1 in Start, so the car image fades in.
		Color daCambiare = new Color(_car3d.color.r, _car3d.color.g, _car3d.color.b, 0);
		_car3d.color = daCambiare;
        if (SceneSingleton<KeyListener>.IsInstanced())
        {
            // Removing the handler before adding it keeps it from being subscribed twice on the
            // same listener.
            SceneSingleton<KeyListener>.Instance.onEscapePress -= KeyListener_Instance_onEscapePress;
            SceneSingleton<KeyListener>.Instance.onEscapePress += KeyListener_Instance_onEscapePress;
        }
	}

    void KeyListener_Instance_onEscapePress()
    {
        // Escape only acts when the dashboard is on top with no modal, overlay or over-UI open.
        // Back then loads the login scene.
        if (Singleton<ScreenManager>.Instance.CurrentScreenType == GameScreens.Dashboard && Singleton<ScreenManager>.Instance.CurrentModal==null && Singleton<ScreenManager>.Instance.CurrentOverlay == null && Singleton<ScreenManager>.Instance.CurrentOverUI==null)
        {
            Back();
        }
    }
        
   
	/// <summary>
	/// Picks a tutorial tooltip by the team's race count: 1 shows a2, 2 shows a5, and 3 shows a6.
	/// In a6's callback, a one-time message built from tooltip a10 appears, and its OK opens
	/// Settings.
	/// </summary>
	private void _CheckTutorial(List<TooltipPopup> listTTScreen)
	{
		if(!InstantiatedSingleton<UserState>.Instance.CurrentUser.TutorialActive)
		{
			return;
		}

        
		switch (InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.NumRaces)
		{
		case 1:
			TooltipPopup tooltip1 = listTTScreen.Find(x => x.Id == "a2");
			InstantiatedSingleton<TooltipController>.Instance.CreatePopup(tooltip1.Id,null, null);
			break;
		case 2:
			TooltipPopup tooltip2 = listTTScreen.Find(x => x.Id == "a5");
			InstantiatedSingleton<TooltipController>.Instance.CreatePopup(tooltip2.Id,null, null);
			break;
			case 3:
			TooltipPopup tooltip3 = listTTScreen.Find(x => x.Id == "a6");
			InstantiatedSingleton<TooltipController>.Instance.CreatePopup(tooltip3.Id,null, () =>
			{
				TooltipPopup ttToolatBenefit = InstantiatedSingleton<TooltipController>.Instance.GetTTPPFromId("a10");
				// The PlayerPrefs key HasSeenTip_ plus the tooltip id records that the message was
				// shown, so it appears only once on this device.
				bool hasSeen = PlayerPrefs.GetInt("HasSeenTip_"+ttToolatBenefit.Id,0)!=0;
					if(hasSeen)
					{
						return;
					}

				Singleton<ScreenManager>.Instance.OpenModal(ModalScreens.GenericMessageModal,new GenericModalMessageVO(
					Translate.l(ttToolatBenefit.Title),
					Translate.l(ttToolatBenefit.Message),
					Translate.l("Generic.OK"),null,AppConfiguration.instance.defaultDecisionTimeSprite,
					Translate.l("Generic.Cancel")),
					() => {
							Singleton<ScreenManager>.Instance.OpenOverlay(OverlayScreens.Settings);
						
						},
					() => {
						
				});

				PlayerPrefs.SetInt("HasSeenTip_"+ttToolatBenefit.Id, 1);

				});
			break;
		}
	}

	// Use this for initialization
	protected override void Start ()
	{

		// After a race, both test drivers are added, the championship moves to the next track and
		// the turn advances without the overlay.
		if(returningFromRace)
		{
            returningFromRace = false;
            _firstLaunch = false;
			InstantiatedSingleton<TeamsController>.Instance.AddFirstTestDriver(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team);
			InstantiatedSingleton<TeamsController>.Instance.AddSecondTestDriver(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team);
			InstantiatedSingleton<ChampionshipController>.Instance.ToNextTrack();
			PlayNextTurn(false);
		}
		else
		{
			currTurn = InstantiatedSingleton<TurnController>.Instance.currTurn;
            if (_firstLaunch)
            {
                _firstLaunch = false;
            }
			_season.text = InstantiatedSingleton<ChampionshipController>.Instance.GetMonthStringForTurn(currTurn.numTurn, true);
			_rank.text = InstantiatedSingleton<ChampionshipController>.Instance.GetUserRankConstructor().ToString() + "°";
			_ShowButtonNext();
		}
        // Runs on both paths, so the tutorial locks also apply after a race.
        LockButton();
		// After Utils.CallWaitFrameCoroutine's delay of 2, fades the car image's alpha to 1 over
		// 0.3 seconds.
		IxvoZo.Utils.CallWaitFrameCoroutine(() => 
		{
			_car3d.DOFade(1, 0.3f);
		}, 2, this);
	}

	
	// Update is called once per frame
	protected override void Update () 
	{
	
	}

	/// <summary>
	/// Only in tutorial mode, disables buttons by the team's race count. Before the first race,
	/// every entry in la is disabled. After one race, RadioOrder, Sponsor and Accademy are
	/// disabled, plus Garage while fewer than 6 turns have passed since preseason. After two races,
	/// Sponsor and Accademy are disabled. From three races on nothing is locked, and nothing here
	/// re-enables a button.
	/// </summary>
	private void LockButton()
    {
        if (!InstantiatedSingleton<UserState>.Instance.CurrentUser.TutorialActive)
        {
            return;
        }
        

		int numRace = InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.NumRaces;
		// Turns played since preseason ended: 10 total turns with 4 preseason turns gives 6.
		int curTurn = InstantiatedSingleton<TurnController>.Instance.TotalTurns - InstantiatedSingleton<ChampionshipController>.Instance.numTurnsPreseason;
		 if (numRace < 1)
        {
		foreach (GameObject item in la)
            {
				item.GetComponent<Button>().interactable = false;
            }
        }
		else if(numRace < 2)
		{
		foreach (GameObject item in la)
            {
                if (item.name == "RadioOrder" || item.name == "Sponsor" || item.name == "Accademy")
                {
                    item.GetComponent<Button>().interactable = false;
                }
				if(curTurn < 6 && item.name == "Garage")
				{
                    item.GetComponent<Button>().interactable = false;
				}
            }
		}
		else if(numRace < 3)
		{
		foreach (GameObject item in la)
            {
                if (item.name == "Sponsor" || item.name == "Accademy")
                {
                    item.GetComponent<Button>().interactable = false;
                }
            }
		}
    }

	/// <summary>
	/// The overlay path does not call NextTurn here; its callback re-reads currTurn from
	/// TurnController and refreshes the labels. The path without the overlay advances the turn
	/// directly with NextTurn.
	/// </summary>
	public void PlayNextTurn(bool showOverlay = true)
	{
		if(showOverlay)
		{
			Singleton<ScreenManager>.Instance.OpenOverlay(OverlayScreens.TurnsElaps,null,null,()=>{
				currTurn = InstantiatedSingleton<TurnController>.Instance.currTurn;
				int curTurn = InstantiatedSingleton<TurnController>.Instance.TotalTurns - InstantiatedSingleton<ChampionshipController>.Instance.numTurnsPreseason;
				// Tooltip a4 appears only when 6 or 7 turns have passed since preseason.
				if(curTurn >= 6 && curTurn <= 7)
				{
					InstantiatedSingleton<TooltipController>.Instance.CreatePopup("a4",null, null);
				}
				_ShowButtonNext();
				_season.text = InstantiatedSingleton<ChampionshipController>.Instance.GetMonthStringForTurn(currTurn.numTurn, true);
				_rank.text = InstantiatedSingleton<ChampionshipController>.Instance.GetUserRankConstructor().ToString() + "°";
			});
		}
		else
		{
			currTurn = InstantiatedSingleton<TurnController>.Instance.NextTurn();
			_ShowButtonNext();
			_season.text = InstantiatedSingleton<ChampionshipController>.Instance.GetMonthStringForTurn(currTurn.numTurn, true);
			_rank.text = InstantiatedSingleton<ChampionshipController>.Instance.GetUserRankConstructor().ToString() + "°";
		}
	}

	/// <summary>
	/// Gives the turn button one of three looks. A ThirdTurn past preseason gets the race
	/// background with its image. A FirstTurn after the season ends gets the race background
	/// without the image. Any other turn gets the plain Bg with black text.
	/// </summary>
	private void _ShowButtonNext()
	{
		turnButton.GetComponentInChildren<Text>().text = currTurn.GetDescription();
		if (currTurn.GetType () == typeof(ThirdTurn) && currTurn.numTurn > InstantiatedSingleton<ChampionshipController>.Instance.numTurnsPreseason)
		{
			turnButton.GetComponentInChildren<Text> ().color = Color.white;
			turnButton.transform.FindChild("Bg").gameObject.SetActive (false);
			turnButton.transform.FindChild("BgToRace").gameObject.SetActive (true);
			turnButton.transform.FindChild("BgToRace/Image").gameObject.SetActive (true);
		}
		else if(currTurn.GetType() == typeof(FirstTurn) && InstantiatedSingleton<ChampionshipController>.Instance.IsSeasonEnded)
		{
			turnButton.GetComponentInChildren<Text> ().color = Color.white;
			turnButton.transform.FindChild("Bg").gameObject.SetActive (false);
			turnButton.transform.FindChild("BgToRace").gameObject.SetActive (true);
			turnButton.transform.FindChild("BgToRace/Image").gameObject.SetActive (false);
		}
		else
		{
			turnButton.GetComponentInChildren<Text> ().color = Color.black;
			turnButton.transform.FindChild("Bg").gameObject.SetActive (true);
			turnButton.transform.FindChild("BgToRace").gameObject.SetActive (false);
		}
	}

	public override void EnterScreen()
	{
		// Runs on every entry, including repeated ones. The this != null check skips the work if
		// the screen was destroyed during the wait.
		Utils.CallWaitFrameCoroutine(()=>{
			if(this!= null)
			{
				listTTScreen = InstantiatedSingleton<TooltipController>.Instance.GetTTPPFromScreen("Dashboard");
				_CheckTutorial(listTTScreen);

				if(_turnActionsRoutine != null)
				{
					// Stopping the previous loop keeps a single _TurnActionsRun running.
					StopCoroutine(_turnActionsRoutine);
				}
				_turnActionsRoutine = StartCoroutine(_TurnActionsRun());
			}	
		},2,this);
		
		// Screen type, stack clearing, base entry and music happen only on the first entry.
		if(_alreadyEnter)
		{
			return;
		}
		screenType = GameScreens.Dashboard;
		stackScreens.Clear();
		base.EnterScreen ();
		_alreadyEnter = true;
		// Music starts after a one-second wait, and playingMusic is set once it has started.
		StartCoroutine(PlayMusicWithDelay());
	}

	private IEnumerator PlayMusicWithDelay()
	{
		yield return new WaitForSeconds(1f);
		AudioConfiguration.instance.dashboard.Play();
		playingMusic = true;
	}

	public override void LeaveScreen (GameScreens newOne)
	{
		_anim.SetTrigger("Exit");
		base.LeaveScreen (newOne);
	}

	public override void Refresh ()
	{
		base.Refresh ();
		_anim.SetTrigger("Enter");
		// StopAllCoroutines also stops any pending PlayMusicWithDelay before the turn loop
		// restarts.
		StopAllCoroutines ();
		_turnActionsRoutine = StartCoroutine (_TurnActionsRun ());
	}

	public override void Back()
	{
		LoadingScreenManager.LoadScene(SceneIndexMap.Login);
	}

	/// <summary>
	/// Loops without end. While the dashboard is unobstructed, it takes the next TurnEventAction
	/// and yields each frame until IsEnded before fetching another, so actions run one at a time. A
	/// null action means none is pending, and the loop checks again next frame.
	/// </summary>
	private IEnumerator _TurnActionsRun()
	{
		while (true)
		{
			if(Singleton<ScreenManager>.Instance.CurrentScreenType==GameScreens.Dashboard
				&& Singleton<ScreenManager>.Instance.CurrentModal==null
				&& Singleton<ScreenManager>.Instance.CurrentOverlay==null
				&& Singleton<ScreenManager>.Instance.CurrentOverUI==null)
			{
				TurnEventAction act = InstantiatedSingleton<TurnController>.Instance.NextAction();

				if(act != null)
				{
					while(!act.IsEnded)
					{
						yield return new WaitForEndOfFrame();
					}
				}
				else
				{
					yield return new WaitForEndOfFrame();
				}
			}
			else
			{
				yield return new WaitForEndOfFrame();
			}
		}
	}

	void OnDestroy()
	{
		// Stops the turn loop and detaches the escape handler, so the listener no longer calls
		// into this destroyed screen.
		StopAllCoroutines();
        if (SceneSingleton<KeyListener>.IsInstanced())
        {
            SceneSingleton<KeyListener>.Instance.onEscapePress -= KeyListener_Instance_onEscapePress;
        }
	}
}
