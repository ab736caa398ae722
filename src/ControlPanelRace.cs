/*
 * Runs the race-session control panel. It counts laps of the leading car, posts news messages for
 * engine failures and for mistakes by the player's drivers, hides a player driver's controls once
 * that car retires or finishes, and moves to the results screen when the race ends. Awake
 * subscribes to the race manager's rank-change and cars-loaded events and to race-event
 * notifications, and OnDestroy removes them. Both manager events keep _firstCar current, and the
 * lap counter and winner message read it. EnterScreen locks all buttons until the traffic lights
 * finish, and a pit-stop button pauses the race and opens the pit-wall overlay.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.UI;
using PrineFen;
using PrineFen.TeamMembers;
using PrineFen.Garage;
using MellaNo;
using DradeVio.EventSystem;

using IxvoZo;
using System;

public class ControlPanelRace : ControlPanelQualify {

    ManagerialCar _firstCar;

    bool _temp;

    [SerializeField]
    Button _playButton;
    [SerializeField]
    Button _x2Button;
    [SerializeField]
    Button _x3Button;
    [SerializeField]
    Button _d1PitStop;
    [SerializeField]
    Button _d2PitStop;
    [SerializeField]
    Button _toggleTimeButton;

    [SerializeField]
    protected Sprite _engineFailureSprite;
    [SerializeField]
    protected Sprite _driverMistakeSprite;

    /// <summary>
    /// Awake overwrites this with a random float from 10 to 30 seconds.
    /// </summary>
    float rndTime = 10.0f;
    [SerializeField]
    GameObject Driver1Control;
    [SerializeField]
    GameObject Driver2Control;

    [SerializeField]
    TrafficLightUI _lights;

    protected override void Awake() {
        base.Awake();
        rndTime = UnityEngine.Random.Range(10.0f, 30.0f);

        // Shows "0/N" before any car is tracked, e.g. "0/50" for a 50-lap race; _UpdateCountDown
        // replaces it once _firstCar is set.
        _countDownText.text = "0/" + RaceManagerialManager.Instance.numLaps;
        // Removing each handler before adding it keeps it from being attached twice if Awake runs
        // again on the same instance; removing a handler that isn't attached does nothing.
        RaceManagerialManager.Instance.OnRankChange -= RaceManagerialManager_Instance_OnRankChange;
        RaceManagerialManager.Instance.OnRankChange += RaceManagerialManager_Instance_OnRankChange;
        RaceManagerialManager.Instance.OnCarsLoaded -= RaceManagerialManager_Instance_OnCarsLoaded;
        RaceManagerialManager.Instance.OnCarsLoaded += RaceManagerialManager_Instance_OnCarsLoaded;
        RaceEventSystem.OnRaceEventStart -= RaceEventSystem_OnRaceEvent;
        RaceEventSystem.OnRaceEventStart += RaceEventSystem_OnRaceEvent;
        LoadTT();
    }

    void OnDestroy() {
        // The race manager may be destroyed first when the scene unloads.
        if (RaceManagerialManager.IsInstanced()) {
            RaceManagerialManager.Instance.OnRankChange -= RaceManagerialManager_Instance_OnRankChange;
            RaceManagerialManager.Instance.OnCarsLoaded -= RaceManagerialManager_Instance_OnCarsLoaded;
        }
        // The static race-event subscription is removed whether or not the manager still exists,
        // so the event stops calling this destroyed panel.
        RaceEventSystem.OnRaceEventStart -= RaceEventSystem_OnRaceEvent;
    }

    void RaceEventSystem_OnRaceEvent(RaceEvent evt) {
        // Exact type comparison, so only these two event classes match. Engine failures are
        // announced for any car, driver mistakes only for player cars.
        if (evt.GetType() == typeof(EngineFailureEvent)) {
            ShowMessage(new NewsMessage(Translate.lf("Events.EngineFailure", ((RaceEventSystem)evt.GetOwner()).car.Driver.GetFullName(true)), _engineFailureSprite), true);
        }
        if (evt.GetType() == typeof(DriverMistakeEvent) && ((RaceEventSystem)evt.GetOwner()).car.isPlayerCar) {
            ShowMessage(new NewsMessage(Translate.lf("Events.DriverMistake", ((RaceEventSystem)evt.GetOwner()).car.Driver.GetFullName(true)), _driverMistakeSprite), true);
        }
    }

    void RaceManagerialManager_Instance_OnCarsLoaded(List<ManagerialCar> cars) {
        // Treats the first car of the loaded list as the leader; an empty list would throw here.
        _firstCar = cars[0];
    }

    protected override void _InitCustom() {

    }

    void LoadTT() {
		if (UserState.Instance.CurrentUser.TutorialActive) {
            List<TooltipPopup> tooltips = TooltipController.Instance.GetTTPPFromScreen("ControlPanelRace");
			// Counts only turns after preseason, so the "pu7" tooltip appears at the eighth turn
			// after it, and only with the tutorial active; it expects a scene object named
			// "TTpu7".
			int turnCount = TurnController.Instance.TotalTurns - ChampionshipController.Instance.numTurnsPreseason;
			switch (turnCount) {
				case 8:
                    
                    TooltipPopup pu7 = tooltips.Find(x => x.Id == "pu7");
                    TooltipController.Instance.CreatePopup(pu7.Id, GameObject.Find("TT" + pu7.Id));
                    
                    break;
			}
		}
    }

    protected override void Update() {
        base.Update();

        // Checked every frame, and a hidden control is never reactivated here, so a retired or
        // finished car's pit and behaviour controls stay off.
        if (RaceManagerialManager.Instance.PlayerCar1.HasRetired || RaceManagerialManager.Instance.PlayerCar1.HasEnded) {
            Driver1Control.SetActive(false);
        }
        if (RaceManagerialManager.Instance.PlayerCar2.HasRetired || RaceManagerialManager.Instance.PlayerCar2.HasEnded) {
            Driver2Control.SetActive(false);
        }
    }

    void DT4() {
        TooltipController.Instance.CreatePopup("d4", GameObject.Find("TTd4"));
    }

    void RaceManagerialManager_Instance_OnRankChange(List<ManagerialCar> cars) {
        // The ranked list starts with the leader, so _firstCar follows overtakes for the lap
        // counter and winner message.
        _firstCar = cars[0];
    }

    protected override void RaceManagerialManager_Instance_OnStateChange(RaceState fromState, RaceState toState) {
        // On ENDED the finish message shows at once and the results screen follows 3 seconds
        // later.
        if (toState == RaceState.ENDED) {
            ShowFinishMessage();
            Utils.CallDelayCoroutine(() => {
                ScreenManager.Instance.ChangeScreen(GameScreens.RaceResult);
            }, 3f);
        }

        if (toState == RaceState.ENDING) {
            ShowEndMessage(string.Format(Translate.l("Events.RaceWinner"), _firstCar.Driver.GetFullName(true)));
        }
    }

    protected override void _UpdateCountDown() {
        if (_firstCar != null) {
            // Reported lap is clamped to the race length, e.g. numLaps 50 and CurrentLap 51 shows
            // "50/50".
            int lap = _firstCar.CurrentLap;
            //sometimes, when end race, it gets the next lap number. Workaround:
            if (lap >= RaceManagerialManager.Instance.numLaps) {
                lap = RaceManagerialManager.Instance.numLaps;
            }
            _countDownText.text = lap + "/" + RaceManagerialManager.Instance.numLaps;
        }
    }

    protected override void _UpdateIconPitwall() {

    }

    //Override functions
    public override void OnPitstopD1() {
        // Ignored while the race is STARTING or the car is already in the box; otherwise it calls
        // _d1.OnClick, then pauses the race before opening the pit-wall overlay.
        if (RaceManagerialManager.Instance.CurrentState != RaceState.STARTING && RaceManagerialManager.Instance.PlayerCar1._isOnBox == false) {
            _d1.OnClick();
            RaceManagerialManager.Instance.CurrentState = RaceState.PAUSED;
            ScreenManager.Instance.OpenOverlay(OverlayScreens.PitWallRace);
        }
    }

    public override void OnPitstopD2() {
        // Same rules as driver 1, applied to the second player car and _d2.
        if (RaceManagerialManager.Instance.CurrentState != RaceState.STARTING && RaceManagerialManager.Instance.PlayerCar2._isOnBox == false) {
            _d2.OnClick();
            RaceManagerialManager.Instance.CurrentState = RaceState.PAUSED;
            ScreenManager.Instance.OpenOverlay(OverlayScreens.PitWallRace);
        }
    }

    public override void EnterScreen() {
        screenType = GameScreens.ControlPanelRace;

        _UpdateIconPlayback();
        _RaceButtonController(false);
        // Buttons stay locked during the light sequence; its callback starts playback and only
        // then unlocks them.
        _lights.StartLights(() => {
            OnPlayBtn();
            _RaceButtonController(true);
            });
    }

    // Enable/Disable Button control:
    public override void _RaceButtonController(bool control) {
        // All six race buttons are switched together, so no single button can be enabled while the
        // others are locked.
        _playButton.interactable = control;
        _x2Button.interactable = control;
        _x3Button.interactable = control;
        _d1PitStop.interactable = control;
        _d2PitStop.interactable = control;
        _toggleTimeButton.interactable = control;
    }

    public void ToggleTimeTable() {
        // The icon follows the timetable's visibility after the toggle, and the button ends up
        // interactable in both branches whatever its state was before.
        _timeTable.Toggle();

        if (_timeTable.IsOnView == true) {
            _toggleTimeButton.interactable = false;
            _timetableIco.sprite = _timeTableSprite;
            _toggleTimeButton.interactable = true;
        } else {
            _toggleTimeButton.interactable = false;
            _timetableIco.sprite = _raceViewSprite;
            _toggleTimeButton.interactable = true;
        }
    }
}
