/*
 * Runs the on-screen control panel for a qualifying session. Awake fills the labels, sets up the
 * radio-order buttons and DFP gauge according to tutorial progress, subscribes to the shared
 * RaceManagerialManager's state changes and shows tutorial tooltips. Each frame, Update refreshes
 * the countdown, pit buttons, DFP gauge, weather icons and news stripe. The play, x2 and x3
 * handlers move the manager between STARTED and PAUSED, set its PlaybackTime, pass it to the
 * camera controller and pause or resume the weather scheduler. When the state becomes ENDING, a
 * coroutine waits until every car is in the box and then sets ENDED, which two seconds later opens
 * the qualifying results screen.
 */
using DG.Tweening;
using DradeVio;
using DradeVio.EventSystem;
using MellaNo;
using IxvoZo;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Subclasses can override the virtual members to change the initial labels, the reaction to state
/// changes, the countdown and the pit buttons.
/// </summary>
public class ControlPanelQualify : GameScreen
{ 
  

    /// <summary>
    /// True while a chain of news messages is playing. Update starts _ElaborateNewsMessages only
    /// when this is false, so only one chain runs at a time.
    /// </summary>
    private bool _isElaboratingNews;

    [SerializeField]
    private Button _timetableButton;

    [SerializeField]
    protected Image _iconPlay;
    [SerializeField]
    protected Image _iconPause;

    [SerializeField]
    protected Image _baseOutline;

    /// <summary>
    /// _c1 and _c2 are the pit-button images for driver 1 and driver 2. The Button component sits
    /// on their parent, and that parent GameObject is what gets shown, hidden and made
    /// interactable.
    /// </summary>
    [SerializeField]
    protected Image _c1;
    [SerializeField]
    protected Image _c2;
    [SerializeField]
    protected Image _newsIco;
    [SerializeField]
    protected Image _timetableIco;
    [SerializeField]
    protected Animator _meteoCurrentIco;
    [SerializeField]
    protected Animator _meteoNextIco;

    [SerializeField]
    protected Image _playBtn;
    [SerializeField]
    protected Image _x2Btn;
    [SerializeField]
    protected Image _x3Btn;

    /// <summary>
    /// The play button's starting tint, captured in Awake. _UpdateIconPlayback uses it for the
    /// speed buttons that are not selected and paints the selected one white.
    /// </summary>
    protected Color _baseEffectColor;

    /// <summary>
    /// Its active state marks the paused screen. OnX2Btn and OnX3Btn read it to decide whether they
    /// also have to resume the session.
    /// </summary>
    [SerializeField]
    protected GameObject PauseComponent;

    [SerializeField]
    protected Text _raceName;

    [SerializeField]
    protected Text _nextMeteoText;

    [SerializeField]
    protected Text _countDownText;

    [SerializeField]
    protected Text _newsText;

    [SerializeField]
    protected Text _c1Text;
    [SerializeField]
    protected Text _c2Text;

    [SerializeField]
    protected DriverSessionView _d1;
    [SerializeField]
    protected DriverSessionView _d2;

    [SerializeField]
    protected GameObject _roPanel;
    [SerializeField]
    protected TimeTableWidget _timeTable;

    [SerializeField]
    protected RectTransform _newsStripe;

    /// <summary>
    /// Segments of the DFP gauge. _UpdateDFP fills segment i only when i is below RaceDFP.
    /// </summary>
    [SerializeField]
    protected Image[] _dfpG;

    [SerializeField]
    protected Sprite _pitInIco;
    [SerializeField]
    protected Sprite _pitOutIco;
    [SerializeField]
    protected Sprite _timeTableSprite;
    [SerializeField]
    protected Sprite _raceViewSprite;
    [SerializeField]
    protected Sprite _newsOvertakeSprite;
    [SerializeField]
    protected Sprite _newsFinishSprite;
    [SerializeField]
    protected Sprite _newsEndSprite;

    /// <summary>
    /// FIFO of pending news. ShowMessage can clear it first, and ShowFinishMessage replaces it with
    /// a new queue holding only the end-of-session message.
    /// </summary>
    private Queue<NewsMessage> _messages = new Queue<NewsMessage>();

    /// <summary>
    /// One news entry: the text for _newsText and the sprite for _newsIco.
    /// </summary>
    public struct NewsMessage
    {
        public string message;
        public Sprite icon;

        public NewsMessage(string m, Sprite i)
        {
            message = m;
            icon = i;
        }
    }

    //------------------------------------------------------------
    // Builtin methods

    private string currentMeteoEvent;
    /// <summary>
    /// Together with currentMeteoEvent, this holds the lower-cased event name last sent to an
    /// animator, so each weather trigger fires only when the event changes.
    /// </summary>
    private string nextMetoEvent;

    /// <summary>
    /// Runs before Start and EnterScreen, so the labels, buttons, gauge and subscription are ready
    /// before the first Update and before the delayed auto-play.
    /// </summary>
    protected override void Awake()
    {
        
        _countDownText.text = "0:00";
        _iconPlay.enabled = false;
        _iconPlay.enabled = true;
        // clear news queue
        _messages = new Queue<NewsMessage>();
        // Read before any _UpdateIconPlayback call recolours the buttons, so it holds the
        // untouched tint.
        _baseEffectColor = _playBtn.color;
        _raceName.text = ChampionshipController.Instance.NextCircuit.circuitName;
        // Places the news stripe one screen width to the right, off screen. Each message slides in
        // from here, and _ShowNewsMessage moves the stripe back here when a message finishes.
        _newsStripe.anchoredPosition = new Vector2(ScreenManager.Instance.ScreenWidth, _newsStripe.anchoredPosition.y);

        // Virtual hook. The base version puts the pit-out label on both pit buttons.
        _InitCustom();

        SceneSingleton<RaceRadioOrdersController>.Instance.RefreshROS();

        // Button i is the scene object "RO" + (i + 1), so ros[0] drives RO1, and so on. A button
        // is initialised with its order and enabled unless the tutorial is active and the team has
        // at most one race or this is the first launch. In that case it is disabled and never
        // initialised.
        SceneSingleton<RaceRadioOrdersController>.Instance.GetRadioOrdersArrayAsync(delegate (ARadioOrder[] ros) {
            for (int i = 0; i < ros.Length; i++)
            {
                GameObject gameObject= getGO("DriversControls/ROPanel/ROS/RO" + (i + 1));
         
                if (InstantiatedSingleton<UserState>.Instance.CurrentUser.TutorialActive)
                {
                    if (InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.NumRaces > 1 && !InstantiatedSingleton<UserState>.Instance.CurrentUser.FirstLaunch)
                    {
                        RaceBtnRadioOrder component = gameObject.GetComponent<RaceBtnRadioOrder>();
                        component.Init(ros[i]);
                        gameObject.GetComponent<Button>().interactable = true;
                    }
                    else
                    {
                        gameObject.GetComponent<Button>().interactable = false;
                    }
                }
                else
                {
                    RaceBtnRadioOrder component = gameObject.GetComponent<RaceBtnRadioOrder>();
                    component.Init(ros[i]);
                    gameObject.GetComponent<Button>().interactable = true;
                }
            }
        });

        // Every segment starts full. In the early tutorial stage they are also dimmed to alpha
        // 0.15 and the DFPIcon image to 0.1. Update skips _UpdateDFP under the same condition, so
        // the dimmed full gauge stays as it is.
        for (int i = 0; i < _dfpG.Length; i++)
        {
            if (InstantiatedSingleton<UserState>.Instance.CurrentUser.TutorialActive)
            {
                if (InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.NumRaces > 1 && !InstantiatedSingleton<UserState>.Instance.CurrentUser.FirstLaunch)
                {

                    _dfpG[i].fillAmount = 1;

                }
                else
                {
                    _dfpG[i].fillAmount = 1;
                    Color temp = _dfpG[i].color;
                    _dfpG[i].color = new Color(_dfpG[i].color.r, _dfpG[i].color.g, _dfpG[i].color.b, 0.15f);

                    // GameObject.Find looks the icon up by name on every loop pass. If it is not
                    // found, or has no Image, only the gauge segments are dimmed.
                    GameObject dfpText = GameObject.Find("DFPIcon");
                    if (dfpText != null)
                    {
                        Image imageText = dfpText.GetComponent<Image>();
                        if (imageText != null)
                        {
                            imageText.color = new Color(1, 1, 1, 0.1f);
                        }
                    }

                }
            }
            else
            {
                _dfpG[i].fillAmount = 1;

            }
        }





        // Removing the handler before adding it keeps it from being registered twice if Awake runs
        // again against the same manager. Removing a handler that was never added does nothing for
        // a C# event.
        SceneSingleton<RaceManagerialManager>.Instance.OnStateChange -= RaceManagerialManager_Instance_OnStateChange;
        SceneSingleton<RaceManagerialManager>.Instance.OnStateChange += RaceManagerialManager_Instance_OnStateChange;

        LoadTT();
    }

    protected virtual void _InitCustom()
    {
        _c1Text.text = Translate.l("Race.PitOutButton");
        _c2Text.text = Translate.l("Race.PitOutButton");
    }

    /// <summary>
    /// Only runs in tutorial mode. It always shows popup pu1, anchored to the scene object named
    /// "TT" followed by the popup id. On the player's race number 12 it also shows pu8, and then
    /// pu9 from pu8's callback, taking both from the popups listed for this screen.
    /// </summary>
    private void LoadTT()
    {
        if (InstantiatedSingleton<UserState>.Instance.CurrentUser.TutorialActive)
        {


            //Check race number
            List<TooltipPopup> listTTScreen = InstantiatedSingleton<TooltipController>.Instance.GetTTPPFromScreen("ControlPanelQualify");
            TooltipPopup tooltipPopup = InstantiatedSingleton<TooltipController>.Instance.GetTTPPFromId("pu1");

            InstantiatedSingleton<TooltipController>.Instance.CreatePopup(tooltipPopup.Id, GameObject.Find("TT" + tooltipPopup.Id));

        

            // The race number leaves out preseason turns. For example, TotalTurns 15 with
            // numTurnsPreseason 3 gives 12, which selects the pu8 and pu9 case.
            int playerRaceNum = InstantiatedSingleton<TurnController>.Instance.TotalTurns - InstantiatedSingleton<ChampionshipController>.Instance.numTurnsPreseason;
            switch (playerRaceNum)
            {
                case 12:
                    TooltipPopup tooltipPopupR = listTTScreen.Find(x => x.Id == "pu8");

                    InstantiatedSingleton<TooltipController>.Instance.CreatePopup(tooltipPopupR.Id, GameObject.Find("TT" + tooltipPopupR.Id), ()=> {
                        tooltipPopupR = listTTScreen.Find(x => x.Id == "pu9");
                        InstantiatedSingleton<TooltipController>.Instance.CreatePopup(tooltipPopupR.Id, GameObject.Find("TT" + tooltipPopupR.Id));
                    });


                    break;

                default:

                    break;
            }
        }


    }


    /// <summary>
    /// Passed to OpenOverlay by both pit-stop handlers. During the tutorial it shows popup pu3,
    /// anchored to the object named "TT" followed by its id.
    /// </summary>
    private void _CheckTutorialOnClosePitwall()
    {
        if (InstantiatedSingleton<UserState>.Instance.CurrentUser.TutorialActive)
        {

            TooltipPopup tooltipPopup = InstantiatedSingleton<TooltipController>.Instance.GetTTPPFromId("pu3");
            InstantiatedSingleton<TooltipController>.Instance.CreatePopup(tooltipPopup.Id, GameObject.Find("TT" + tooltipPopup.Id));

        }    
    }

    /// <summary>
    /// Both checks are independent. ENDING flags the cars, queues the finish message and starts
    /// _WaitForFinish. That coroutine later sets ENDED, which comes back through this handler and
    /// switches to the qualifying results after a 2 s delay.
    /// </summary>
    protected virtual void RaceManagerialManager_Instance_OnStateChange(RaceState fromState, RaceState toState)
    {
        if (toState == RaceState.ENDED)
        {
            Utils.CallDelayCoroutine(delegate {
                Singleton<ScreenManager>.Instance.ChangeScreen(GameScreens.QualifyingResult);

            }, 2f);
        }
        if (toState == RaceState.ENDING)
        {
            foreach (var car in SceneSingleton<RaceManagerialManager>.Instance.Cars)
            {
                // Example: a car on lap 3 gets NumberOfLapQual set to 1, while a car still on lap
                // 1 is flagged isGoingBox.
                if (car.CurrentLap > 1)
                    car.NumberOfLapQual = 1;
                //if current lap < 1 => set is on box true
                else
                    car.isGoingBox = true;
            }
            ShowFinishMessage();
            StartCoroutine(_WaitForFinish());
        }
    }

    /// <summary>
    /// Driver 1's session view starts visible and driver 2's hidden.
    /// </summary>
    void Start()
    {
        _d1.SetActive(true);
        _d2.SetActive(false);
       
    }

    /// <summary>
    /// Runs every frame. The countdown and pit buttons come first, so the pit buttons use the
    /// current QualyTime.
    /// </summary>
    protected virtual void Update()
    {
        _UpdateCountDown();
        _UpdateIconPitwall();

        // The same tutorial condition as in Awake. Outside the early tutorial stage the gauge
        // follows RaceDFP.
        if (!InstantiatedSingleton<UserState>.Instance.CurrentUser.TutorialActive || (InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.NumRaces > 1 && !InstantiatedSingleton<UserState>.Instance.CurrentUser.FirstLaunch))
        {
            _UpdateDFP();
        }
        
        _UpdateMeteo();
        // Only starts a chain when idle. A running chain keeps dequeuing through its own
        // OnComplete callbacks, so messages added meanwhile are still shown.
        if (!_isElaboratingNews && _messages.Count > 0)
        {
            _ElaborateNewsMessages();
        }
        // Only the pit button of the currently selected driver is clickable. OnSwitchDriver
        // changes that selection.
        _c1.transform.parent.GetComponent<Button>().interactable = (SceneSingleton<RaceManagerialManager>.Instance.CurrentDriverSelection == DriverPlayerSelection.D1);
        _c2.transform.parent.GetComponent<Button>().interactable = (SceneSingleton<RaceManagerialManager>.Instance.CurrentDriverSelection == DriverPlayerSelection.D2);
    }

    //------------------------------------------------------------
    // GameScreen methods

    public override void EnterScreen()
    {
        // Identifies this screen and sets the speed-button highlight for the current state before
        // the delayed auto-play below.
        screenType = GameScreens.ControlPanelQualify;

        _UpdateIconPlayback();
        // Presses play automatically 2 seconds after entering, which starts the session (from NONE or STARTING).
        Utils.CallDelayCoroutine(delegate {
            OnPlayBtn(); 
        }, 2f);
    }

    public override void LeaveScreen(GameScreens newOne)
    {
        // Runs the GameScreen transition and exit steps. Nothing is unsubscribed here.
        _Transition();
        _Exit();
    }

    public override void Refresh()
    {
    }

    public override void SetObjectData(System.Object data)
    {
    }

    //------------------------------------------------------------
    // Public methods

    public void ShowMessage(NewsMessage message, bool prior = false)
    {
        // With prior, messages still waiting are dropped. The message already on screen keeps
        // playing.
        if (prior)
        {
            _messages.Clear();
        }
        _messages.Enqueue(message);
    }

    public void ShowOvertakeMessage(string text)
    {
        ShowMessage(new NewsMessage(text, _newsOvertakeSprite), false);
    }
    public void ShowEndMessage(string text)
    {
        ShowMessage(new NewsMessage(text, _newsEndSprite), false);
    }

    public void ShowFinishMessage()
    {
        // Replacing the queue drops every pending message. A running chain reads the field on each
        // step, so it continues with the new queue.
        _messages = new Queue<NewsMessage>();
        _messages.Enqueue(new NewsMessage(Translate.l("Events.SessionEnd"), this._newsFinishSprite));
    }
    //------------------------------------------------------------
    // On clicks

    public void OnPlayBtn()
    {
        
        // NONE or STARTING: start the session at the current PlaybackTime and return. STARTED at
        // normal speed: pause. STARTED at x2 or x3: go back to normal speed. PAUSED: resume at
        // normal speed. Any other state only reapplies the timescale and icons.
        if (SceneSingleton<RaceManagerialManager>.Instance.CurrentState == RaceState.NONE || SceneSingleton<RaceManagerialManager>.Instance.CurrentState == RaceState.STARTING)
        {
            PauseComponent.SetActive(false);
            SceneSingleton<RaceManagerialManager>.Instance.CurrentState = RaceState.STARTED;

            _UpdateIconPlayback();
            SceneSingleton<RaceCameraController>.Instance.ChangePlaybackTimescale(SceneSingleton<RaceManagerialManager>.Instance.PlaybackTime);
            return;

        }
        else if (SceneSingleton<RaceManagerialManager>.Instance.CurrentState == RaceState.STARTED)
        {
            if (SceneSingleton<RaceManagerialManager>.Instance.PlaybackTime == AppConfiguration.instance.playbackTimeNormal)
            {
                // A PlaybackTime of 0 is passed to the camera below, which freezes playback while
                // paused.
                SceneSingleton<RaceManagerialManager>.Instance.PlaybackTime = 0;
                SceneSingleton<RaceManagerialManager>.Instance.CurrentState = RaceState.PAUSED;
                if (!PauseComponent.gameObject.activeInHierarchy)
                {
                    PauseComponent.SetActive(true);
                }
                MeteoEventSystem.Instance.PauseScheduler();
            }

            else if (SceneSingleton<RaceManagerialManager>.Instance.PlaybackTime != AppConfiguration.instance.playbackTimeNormal)
            {
                SceneSingleton<RaceManagerialManager>.Instance.PlaybackTime = AppConfiguration.instance.playbackTimeNormal;
                SceneSingleton<RaceManagerialManager>.Instance.CurrentState = RaceState.STARTED;
                MeteoEventSystem.Instance.ResumeScheduler();
                PauseComponent.SetActive(false);
            }



        }
        else if (SceneSingleton<RaceManagerialManager>.Instance.CurrentState == RaceState.PAUSED)
        {
            SceneSingleton<RaceManagerialManager>.Instance.PlaybackTime = AppConfiguration.instance.playbackTimeNormal;
            SceneSingleton<RaceManagerialManager>.Instance.CurrentState = RaceState.STARTED;
            PauseComponent.SetActive(false);
            MeteoEventSystem.Instance.ResumeScheduler();
        }

        // Shared by the STARTED and PAUSED branches. The camera always receives the final
        // PlaybackTime.
        SceneSingleton<RaceCameraController>.Instance.ChangePlaybackTimescale(SceneSingleton<RaceManagerialManager>.Instance.PlaybackTime);

        _UpdateIconPlayback();
    }

    /// <summary>
    /// When the pause screen is visible, this resumes the session at x2 and hides the pause screen.
    /// When running at another speed, it only switches to x2. Pressing it again at x2 changes
    /// nothing except the icons.
    /// </summary>
    public void OnX2Btn()
    {
        if (PauseComponent.activeInHierarchy)
        {
            SceneSingleton<RaceManagerialManager>.Instance.PlaybackTime = AppConfiguration.instance.playbackTimeX2;
            SceneSingleton<RaceCameraController>.Instance.ChangePlaybackTimescale(SceneSingleton<RaceManagerialManager>.Instance.PlaybackTime);

            SceneSingleton<RaceManagerialManager>.Instance.CurrentState = RaceState.STARTED;
            PauseComponent.SetActive(false);
        }
        else if (SceneSingleton<RaceManagerialManager>.Instance.PlaybackTime != AppConfiguration.instance.playbackTimeX2)
        {
            SceneSingleton<RaceManagerialManager>.Instance.PlaybackTime = AppConfiguration.instance.playbackTimeX2;
            SceneSingleton<RaceCameraController>.Instance.ChangePlaybackTimescale(SceneSingleton<RaceManagerialManager>.Instance.PlaybackTime);
        }

        _UpdateIconPlayback();
    }

    /// <summary>
    /// Same as OnX2Btn, using playbackTimeX3.
    /// </summary>
    public void OnX3Btn()
    {
        if (PauseComponent.activeInHierarchy)
        {
            SceneSingleton<RaceManagerialManager>.Instance.PlaybackTime = AppConfiguration.instance.playbackTimeX3;
            SceneSingleton<RaceCameraController>.Instance.ChangePlaybackTimescale(SceneSingleton<RaceManagerialManager>.Instance.PlaybackTime);

            SceneSingleton<RaceManagerialManager>.Instance.CurrentState = RaceState.STARTED;
            PauseComponent.SetActive(false);
        }
        else if (SceneSingleton<RaceManagerialManager>.Instance.PlaybackTime != AppConfiguration.instance.playbackTimeX3)
        {
            SceneSingleton<RaceManagerialManager>.Instance.PlaybackTime = AppConfiguration.instance.playbackTimeX3;
            SceneSingleton<RaceCameraController>.Instance.ChangePlaybackTimescale(SceneSingleton<RaceManagerialManager>.Instance.PlaybackTime);
        }

        _UpdateIconPlayback();
    }
      

    /// <summary>
    /// Ignored while car 1 is already heading to the box. On track, it sends the car in and hides
    /// the button until _UpdateIconPitwall shows it again in the box. In the box, it pauses the
    /// session and the weather scheduler and opens the PitWallQual overlay. Both overlay callbacks
    /// restore STARTED and resume the weather: the first sets the pit-in icon with the cancel-lap
    /// label, the second sets the pit-out icon.
    /// </summary>
    public virtual void OnPitstopD1()
    {
        if (SceneSingleton<RaceManagerialManager>.Instance.PlayerCar1.isGoingBox) return;

     

        if (!SceneSingleton<RaceManagerialManager>.Instance.PlayerCar1._isOnBox)
        {

            // isGoingBox is false here because of the early return above, so true is always
            // passed.
            SceneSingleton<RaceManagerialManager>.Instance.SetCar1OnBox(!SceneSingleton<RaceManagerialManager>.Instance.PlayerCar1.isGoingBox);
            _c1.transform.parent.gameObject.SetActive(false);

        }
        else
        {
            // Notifies driver 1's session view before the session is paused and the overlay opens.
            _d1.OnClick();

            SceneSingleton<RaceManagerialManager>.Instance.CurrentState = RaceState.PAUSED;
            MeteoEventSystem.Instance.PauseScheduler();
            Singleton<ScreenManager>.Instance.OpenOverlay(OverlayScreens.PitWallQual, () =>
            {
                SceneSingleton<RaceManagerialManager>.Instance.CurrentState = RaceState.STARTED;
                _c1.sprite = _pitInIco;
                _c1Text.text = Translate.l("Race.CancelLap");
                MeteoEventSystem.Instance.ResumeScheduler();
            }, () =>
            {
                SceneSingleton<RaceManagerialManager>.Instance.CurrentState = RaceState.STARTED;
                _c1.sprite = _pitOutIco;
                _c1Text.text = Translate.l("Race.PitOut");
                MeteoEventSystem.Instance.ResumeScheduler();
            }, _CheckTutorialOnClosePitwall, new PitWallQual.PitWallQualData(DriverPlayerSelection.D1)
            );

        }        
    }

    /// <summary>
    /// Same flow as OnPitstopD1, for PlayerCar2 with _c2, _c2Text and _d2.
    /// </summary>
    public virtual void OnPitstopD2()
    {
        if (SceneSingleton<RaceManagerialManager>.Instance.PlayerCar2.isGoingBox) return;

        
            if (!SceneSingleton<RaceManagerialManager>.Instance.PlayerCar2._isOnBox)
            {

                SceneSingleton<RaceManagerialManager>.Instance.SetCar2OnBox(!SceneSingleton<RaceManagerialManager>.Instance.PlayerCar2.isGoingBox);
                _c2.transform.parent.gameObject.SetActive(false);

            }
            else
            {
                _d2.OnClick();

                SceneSingleton<RaceManagerialManager>.Instance.CurrentState = RaceState.PAUSED;
                MeteoEventSystem.Instance.PauseScheduler();
                Singleton<ScreenManager>.Instance.OpenOverlay(OverlayScreens.PitWallQual, () =>
                {
                    SceneSingleton<RaceManagerialManager>.Instance.CurrentState = RaceState.STARTED;
                    _c2.sprite = _pitInIco;
                    _c2Text.text = Translate.l("Race.CancelLap");
                    MeteoEventSystem.Instance.ResumeScheduler();
                }, () =>
                {
                    SceneSingleton<RaceManagerialManager>.Instance.CurrentState = RaceState.STARTED;
                    _c2.sprite = _pitOutIco;
                    _c2Text.text = Translate.l("Race.PitOutButton");
                    MeteoEventSystem.Instance.ResumeScheduler();
                }, _CheckTutorialOnClosePitwall,  new PitWallQual.PitWallQualData(DriverPlayerSelection.D2)
                );
            }
        
    }

    /// <summary>
    /// Update reads CurrentDriverSelection every frame, so the pit-button interactability follows
    /// this switch on the next frame.
    /// </summary>
    public void OnSwitchDriver()
    {
        SceneSingleton<RaceManagerialManager>.Instance.SwitchPlayerCar();
    }   

    /// <summary>
    /// The icon shows the view the button will switch to: the race-view sprite while the timetable
    /// is visible, the timetable sprite otherwise. The button is disabled while the sprite is
    /// swapped and enabled again afterwards.
    /// </summary>
    public void ToggleTimeTable()
    {
        
        _timeTable.Toggle();
 
        if (_timeTable.IsOnView)
        {
            _timetableButton.interactable = false;
            _timetableIco.sprite = _raceViewSprite;
            _timetableButton.interactable = true;
        }
        else
        {
            _timetableButton.interactable = false;
            _timetableIco.sprite = _timeTableSprite;
            _timetableButton.interactable = true;
        }
    }

    //------------------------------------------------------------
    // Protected methods
    public virtual void _RaceButtonController(bool control){

    }
    /// <summary>
    /// Does nothing when no RaceManagerialManager is in the scene. Until the first run, the "0:00"
    /// set in Awake is shown.
    /// </summary>
    protected virtual void _UpdateCountDown()
    {
        if (!SceneSingleton<RaceManagerialManager>.IsInstanced())
        {
            return;
        }

        _countDownText.text = Utils.FormatMinutesAndSeconds(SceneSingleton<RaceManagerialManager>.Instance.QualyTime);
    }

    /// <summary>
    /// PAUSED or NONE shows the play icon and highlights play. Running at x2 or x3 shows the play
    /// icon and highlights that button. Any other case, such as normal-speed STARTED, shows the
    /// pause icon with no button highlighted.
    /// </summary>
    protected void _UpdateIconPlayback()
    {
        if (!SceneSingleton<RaceManagerialManager>.IsInstanced())
        {
            return;
        }

        // if paused
        if (SceneSingleton<RaceManagerialManager>.Instance.CurrentState == RaceState.PAUSED || SceneSingleton<RaceManagerialManager>.Instance.CurrentState == RaceState.NONE)
        {
            _iconPlay.enabled = true;
            _iconPause.enabled = false;

            _playBtn.color = Color.white;
            _x2Btn.color = _baseEffectColor;
            _x3Btn.color = _baseEffectColor;
        }
        else if (SceneSingleton<RaceManagerialManager>.Instance.PlaybackTime == AppConfiguration.instance.playbackTimeX2)
        {
            _iconPlay.enabled = true;
            _iconPause.enabled = false;

            _playBtn.color = _baseEffectColor;
            _x2Btn.color = Color.white;
            _x3Btn.color = _baseEffectColor;
        }
        else if (SceneSingleton<RaceManagerialManager>.Instance.PlaybackTime == AppConfiguration.instance.playbackTimeX3)
        {
            _iconPlay.enabled = true;
            _iconPause.enabled = false;

            _playBtn.color = _baseEffectColor;
            _x2Btn.color = _baseEffectColor;
            _x3Btn.color = Color.white;
        }
        else
        {
            _iconPlay.enabled = false;
            _iconPause.enabled = true;

            _playBtn.color = _baseEffectColor;
            _x2Btn.color = _baseEffectColor;
            _x3Btn.color = _baseEffectColor;
        }
    }

    /// <summary>
    /// Each frame, a pit button is visible only while its car is not heading to the box and
    /// qualifying time remains. When the car sits in the box and is not leaving, the pit-out sprite
    /// and label are set once. The sprite comparison stops this from repeating every frame and
    /// overwriting the labels set by the overlay callbacks.
    /// </summary>
    protected virtual void _UpdateIconPitwall()
    {
        if (!SceneSingleton<RaceManagerialManager>.IsInstanced())
        {
            return;
        }

        _c1.transform.parent.gameObject.SetActive(!SceneSingleton<RaceManagerialManager>.Instance.PlayerCar1.isGoingBox && SceneSingleton<RaceManagerialManager>.Instance.QualyTime > 0);

        if (SceneSingleton<RaceManagerialManager>.Instance.PlayerCar1._isOnBox
            && !SceneSingleton<RaceManagerialManager>.Instance.PlayerCar1.IsExitingFromBox
            && _c1.sprite != _pitOutIco && SceneSingleton<RaceManagerialManager>.Instance.QualyTime > 0)
        {
            _c1.sprite = _pitOutIco;
            _c1Text.text = Translate.l("Race.PitOutButton");
            _c1.transform.parent.gameObject.SetActive(true);
        }

        // The same rules for car 2 and _c2.
        _c2.transform.parent.gameObject.SetActive(!SceneSingleton<RaceManagerialManager>.Instance.PlayerCar2.isGoingBox && SceneSingleton<RaceManagerialManager>.Instance.QualyTime > 0);

        if (SceneSingleton<RaceManagerialManager>.Instance.PlayerCar2._isOnBox
            && !SceneSingleton<RaceManagerialManager>.Instance.PlayerCar2.IsExitingFromBox
            && _c2.sprite != _pitOutIco && SceneSingleton<RaceManagerialManager>.Instance.QualyTime > 0)
        {
            _c2.sprite = _pitOutIco;
            _c2Text.text = Translate.l("Race.PitOutButton");
            _c2.transform.parent.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Every 2 s it checks all cars, not only the player's. It keeps looping while any car is
    /// outside the box, and sets ENDED once all are in.
    /// </summary>
    private IEnumerator _WaitForFinish()
    {
        while (true)
        {
            bool allInBox = true;
            foreach (var car in SceneSingleton<RaceManagerialManager>.Instance.Cars)
            {
                if (!car._isOnBox)
                {
                    allInBox = false;
                    break;
                }
            }
            if (allInBox) break;
            yield return new WaitForSeconds(2);
            
        }
        SceneSingleton<RaceManagerialManager>.Instance.CurrentState = RaceState.ENDED;

        yield return null;
    }

    /// <summary>
    /// Slides the stripe from its right-hand parking spot to x = 0 while fading in over 0.3 s. If
    /// the session has already ENDED, the message stays on screen and OnComplete runs after the
    /// entry. Otherwise it holds for 3 s, slides to the left over 0.3 s from 3.3 s, returns to the
    /// right and then calls OnComplete, about 3.6 s per message.
    /// </summary>
    private void _ShowNewsMessage(NewsMessage m, System.Action OnComplete)
    {

        // init anim
        _newsText.text = m.message;
        _newsIco.sprite = m.icon;
        _newsStripe.GetComponent<CanvasGroup>().alpha = 0f;

        // tween settings
        Sequence s = DOTween.Sequence();
        // Appending to an empty sequence starts at time 0, and Insert(0, …) runs the fade
        // alongside the slide.
        s.Append(_newsStripe.DOAnchorPos(new Vector3(0, _newsStripe.anchoredPosition.y), 0.3f));
        s.Insert(0, _newsStripe.GetComponent<CanvasGroup>().DOFade(1.0f, 0.3f));

        // if race ended...
        if (SceneSingleton<RaceManagerialManager>.Instance.CurrentState == RaceState.ENDED)
        {
            s.OnComplete(delegate {
                if (OnComplete != null)
                {
                    OnComplete();
                }
            });

            return;
        }

        s.AppendInterval(3f);
        s.Append(_newsStripe.DOAnchorPos(new Vector3(-ScreenManager.Instance.ScreenWidth, _newsStripe.anchoredPosition.y), 0.3f));
        s.Insert(3.3f, _newsStripe.GetComponent<CanvasGroup>().DOFade(1.0f, 0.3f));
        s.OnComplete(delegate {
            // Moving the stripe back off screen to the right lets the next message slide in from
            // the same side.
            _newsStripe.anchoredPosition = new Vector2(ScreenManager.Instance.ScreenWidth, _newsStripe.anchoredPosition.y);

            if (OnComplete != null)
            {
                OnComplete();
            }
        });
    }

    /// <summary>
    /// Called again from each message's OnComplete, so the queue drains one message at a time. For
    /// example, three queued messages play back to back in about 10.8 s. Once the queue is empty,
    /// the flag is cleared so Update can start a new chain.
    /// </summary>
    private void _ElaborateNewsMessages()
    {
        if (_messages.Count > 0)
        {
            _isElaboratingNews = true;
            NewsMessage m = _messages.Dequeue();
            _ShowNewsMessage(m, delegate {
                _ElaborateNewsMessages();
            });
        }
        else
        {
            _isElaboratingNews = false;
        }
    }

    // Updates the dfp gauge
    private void _UpdateDFP()
    {
        // Skipped while PAUSED, so the gauge holds its last reading.
        if (!SceneSingleton<RaceRadioOrdersController>.IsInstanced() ||
             SceneSingleton<RaceManagerialManager>.Instance.CurrentState == RaceState.PAUSED)
        {
            return;
        }

        for (int i = 0; i < _dfpG.Length; i++)
        {
            // Example: five segments with RaceDFP 3 fill indices 0 to 2 and empty indices 3 and 4.
            if (i < SceneSingleton<RaceRadioOrdersController>.Instance.RaceDFP)
            {
                _dfpG[i].fillAmount = 1;
            }
            else
            {
                _dfpG[i].fillAmount = 0;
            }
        }
    }

   /// <summary>
   /// The animators receive triggers named after the lower-cased current and next event names, and
   /// only when those names change. The label shows the minutes left in the current event.
   /// </summary>
   private void _UpdateMeteo()
    {
        if (!MeteoEventSystem.IsInstanced()) return;

        string eventIconName = string.Format("Sprites/UI/{0}-icon", MeteoEventSystem.Instance.currEvent.eventName.ToLower());
        var currentClimateIcon = SpritesCache.Instance.GetItemWithKey(eventIconName);

        string climateNextIconName = string.Format("Sprites/UI/{0}-icon", MeteoEventSystem.Instance.currEvent.nextEvent.eventName.ToLower());
        var nextClimateIcon = SpritesCache.Instance.GetItemWithKey(climateNextIconName);

        // The null check covers the first frame, when nothing has been triggered yet.
        if (currentMeteoEvent == null  || currentMeteoEvent != MeteoEventSystem.Instance.currEvent.eventName.ToLower())
        {
            currentMeteoEvent = MeteoEventSystem.Instance.currEvent.eventName.ToLower();
            _meteoCurrentIco.SetTrigger(MeteoEventSystem.Instance.currEvent.eventName.ToLower());
        }

        if (nextMetoEvent == null || nextMetoEvent != MeteoEventSystem.Instance.currEvent.nextEvent.eventName.ToLower())
        {
            nextMetoEvent = MeteoEventSystem.Instance.currEvent.nextEvent.eventName.ToLower();
            _meteoNextIco.SetTrigger(MeteoEventSystem.Instance.currEvent.nextEvent.eventName.ToLower());
        }
        _nextMeteoText.text = string.Format("{0} {1}", _FormatTimeMinutes(MeteoEventSystem.Instance.currEvent.timeLeft), Translate.l("Generic.Minutes"));
    }

    // Formats any time into mm
    private string _FormatTimeMinutes(float time)
    {
        // Whole minutes are truncated. Any time between 0 and 60 s shows 1, so a running countdown
        // does not read 0. For example, 45 s gives 1, 150 s gives 2, and 0 or -30 s gives 0.
        float res = time / 60.0f;
        int roundRes;

        if (res > 0 && res < 1)
            roundRes = 1;
        else
            roundRes = (int)(time / 60.0f);

        return roundRes.ToString();
    }
}
