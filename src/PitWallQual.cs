using UnityEngine;
using UnityEngine.UI;
using System;
using PrineFen.Garage;
using MellaNo;
using DradeVio.EventSystem;
using PrineFen.Sponsor;
using PrineFen.TeamMembers;
using IxvoZo;

/// <summary>
/// Pit-wall overlay with two modes. In qualifying it pauses the race, applies the tuning and tyres,
/// and sends the car out for the chosen laps. In setup mode it writes the choices to both the car
/// and a CarLog without pausing.
/// </summary>
public class PitWallQual : OverlayScreen
{
    /// <summary>
    /// isCarSetup picks the mode. car must be set in setup mode because _ConfirmOnSetup writes to
    /// it.
    /// </summary>
    public struct PitWallQualData
    {
        public DriverPlayerSelection driverSelection;
        public bool isCarSetup;
        public CarLog car;
        public PitWallQualData(DriverPlayerSelection s, bool c = false, CarLog cc = null)
        {
            driverSelection = s;
            isCarSetup = c;
            car = cc;
        }
    }

    [SerializeField]
    private DRAVINOR.PitWallQual.PitWallQualDriverInfo      driverInfo;
    [SerializeField]
    private DRAVINOR.PitWallQual.PitWallQualRaceInfoPanel   raceInfoPanel;
    [SerializeField]
    private DRAVINOR.PitWallQual.PitWallQualLapTimesPanel   lapTimesPanel;
    [SerializeField]
    private CarTuningButton[]                           _powersTuning;
    [SerializeField]
    private CarTuningButton[]                           _aeroTuning;
    [SerializeField]
    private LapItemButton[]                             _lapsItems;
    [SerializeField]
    private TyreSelectionButton[]                       _tyresSelect;

    [SerializeField]
    private GameObject                                  lapsSelection;

    [SerializeField]
    private Text                                        _pitOutButton;

    /// <summary>
    /// A struct copy, but car is a reference, so setup writes reach the caller's CarLog.
    /// </summary>
    private PitWallQualData                             _data;

    /// <summary>
    /// Each button reports to its group handler, which keeps one selection per group.
    /// </summary>
    void Awake()
    {
        for (int i = 0; i < _powersTuning.Length; i++)
        {
            _powersTuning[i].OnSelect = _SelectPowerTuning;
        }
        for (int i = 0; i < _aeroTuning.Length; i++)
        {
            _aeroTuning[i].OnSelect = _SelectAeroTuning;
        }
        for (int i = 0; i < _lapsItems.Length; i++)
        {
            _lapsItems[i].OnSelect = _SelectLapItem;
        }
        for (int i = 0; i < _tyresSelect.Length; i++)
        {
            _tyresSelect[i].OnSelect = _SelectTyres;
        }
    }

    /// <summary>
    /// This and the three handlers below select exactly the buttons whose value matches and
    /// unselect the rest.
    /// </summary>
    private void _SelectPowerTuning(CarTuningType type)
    {
        for (int i = 0; i < _powersTuning.Length; i++)
        {
            if (type == _powersTuning[i].TypeButton)
            {
                _powersTuning[i].Select();
            }
            else
            {
                _powersTuning[i].Unselect();
            }
        }
    }
    private void _SelectAeroTuning(CarTuningType type)
    {
        for (int i = 0; i < _aeroTuning.Length; i++)
        {
            if (type == _aeroTuning[i].TypeButton)
            {
                _aeroTuning[i].Select();
            }
            else
            {
                _aeroTuning[i].Unselect();
            }
        }
    }
    private void _SelectLapItem(int nLap)
    {
        for (int i = 0; i < _lapsItems.Length; i++)
        {
            if (nLap == _lapsItems[i].NumLap)
            {
                _lapsItems[i].Select();
            }
            else
            {
                _lapsItems[i].Unselect();
            }
        }
    }
    private void _SelectTyres(CompoundType type)
    {
        for (int i = 0; i < _tyresSelect.Length; i++)
        {
            if (type == _tyresSelect[i].TypeButton)
            {
                _tyresSelect[i].Select();
            }
            else
            {
                _tyresSelect[i].Unselect();
            }
        }
    }

    public override void EnterScreen()
    {
        AudioConfiguration.instance.pitwall.Play();
        screenType = OverlayScreens.PitWallQual;

        // Only qualifying pauses the race; Cancel resumes it under the same condition.
        if (!_data.isCarSetup)
        {
            RaceManagerialManager.Instance.CurrentState = RaceState.PAUSED;
        }

        // Preselects the car's current power, aero and tyres, and one lap.
        _HighlightSelectedTuning();

        driverInfo.Driver = RaceManagerialManager.Instance.GetPlayerCar(_data.driverSelection).Driver;
        driverInfo.Position = RaceManagerialManager.Instance.GetPlayerCar(_data.driverSelection).Position;


        // Setup mode shows the stored qualifying result, hides the lap choice and labels the
        // button Confirm.
        if (_data.isCarSetup)
        {
            raceInfoPanel.Refresh(false);
            lapTimesPanel.Refresh(false, _data.driverSelection);

            lapsSelection.SetActive(false);

            _pitOutButton.text = Translate.l("Generic.Confirm");
        }
        else
        {
            raceInfoPanel.Refresh(true);
            lapTimesPanel.Refresh(true, _data.driverSelection);

            lapsSelection.SetActive(true);

            _pitOutButton.text = Translate.l("Pitwall.PitOut");
        }
    }

    public override void LeaveScreen()
    {
        AudioConfiguration.instance.pitwall.Stop(0.0f);
    }

    /// <summary>
    /// The car is updated before OnOk runs, and the overlay closes last.
    /// </summary>
    public void Confirm()
    {
        if (_data.isCarSetup)
        {
            _ConfirmOnSetup();
        }
        else
        {
            _ConfirmOnQual();
        }

        if (OnOk != null)
        {
            OnOk();
        }

        CloseOverlay();
    }
    /// <summary>
    /// In each group the first selected button wins; if none is selected the car keeps its current
    /// value.
    /// </summary>
    private void _ConfirmOnQual()
    {
        for (int i = 0; i < _powersTuning.Length; i++)
        {
            if (_powersTuning[i].IsSelected)
            {
                RaceManagerialManager.Instance.GetPlayerCar(_data.driverSelection).PowerTuning = CarTuning.Make(_powersTuning[i].TypeButton);
                break;
            }
        }

        for (int i = 0; i < _aeroTuning.Length; i++)
        {
            if (_aeroTuning[i].IsSelected)
            {
                RaceManagerialManager.Instance.GetPlayerCar(_data.driverSelection).AeroTuning = CarTuning.Make(_aeroTuning[i].TypeButton);
                break;
            }
        }

        for (int i = 0; i < _tyresSelect.Length; i++)
        {
            // This loop has no break, so if several tyre buttons were selected the last one would
            // win.
            if (_tyresSelect[i].IsSelected)
            {
                RaceManagerialManager.Instance.GetPlayerCar(_data.driverSelection).SettedTyres = TyresFactory.Make(_tyresSelect[i].TypeButton);
            }
        }

        // Defaults to 1 lap when no lap item is selected, matching the preselection.
        int sendMan = 1;
        for (int i = 0; i < _lapsItems.Length; i++)
        {
            if (_lapsItems[i].IsSelected)
            {
                sendMan = _lapsItems[i].NumLap;
                break;
            }
        }

        // Sent out only after tuning and tyres are set, so the car leaves with the new setup.
        RaceManagerialManager.Instance.GetPlayerCar(_data.driverSelection).SendOutOfBox(sendMan);
    }
    /// <summary>
    /// No laps and no send-out in setup mode; each choice goes to both the live car and the CarLog.
    /// </summary>
    private void _ConfirmOnSetup()
    {
        for (int i = 0; i < _powersTuning.Length; i++)
        {
            if (_powersTuning[i].IsSelected)
            {
                RaceManagerialManager.Instance.GetPlayerCar(_data.driverSelection).PowerTuning = CarTuning.Make(_powersTuning[i].TypeButton);
                _data.car.powerTuning = _powersTuning[i].TypeButton;
                break;
            }
        }

        for (int i = 0; i < _aeroTuning.Length; i++)
        {
            if (_aeroTuning[i].IsSelected)
            {
                RaceManagerialManager.Instance.GetPlayerCar(_data.driverSelection).AeroTuning = CarTuning.Make(_aeroTuning[i].TypeButton);
                _data.car.aeroTuning = _aeroTuning[i].TypeButton;
                break;
            }
        }

        for (int i = 0; i < _tyresSelect.Length; i++)
        {
            if (_tyresSelect[i].IsSelected)
            {
                RaceManagerialManager.Instance.GetPlayerCar(_data.driverSelection).SettedTyres = TyresFactory.Make(_tyresSelect[i].TypeButton);
                _data.car.tyre = TyresFactory.Make(_tyresSelect[i].TypeButton);
            }
        }
    }

    /// <summary>
    /// Applies nothing. The race is resumed only in qualifying, the mode that paused it.
    /// </summary>
    public void Cancel()
    {
        if (!_data.isCarSetup)
        {
            RaceManagerialManager.Instance.CurrentState = RaceState.STARTED;
        }
        if (OnCancel != null)
        {
            OnCancel();
        }

        CloseOverlay();
    }

    private void _HighlightSelectedTuning()
    {
        ManagerialCar playerCar = RaceManagerialManager.Instance.GetPlayerCar(_data.driverSelection);

        for (int i = 0; i < _powersTuning.Length; i++)
        {
            if (playerCar.PowerTuning.Type == _powersTuning[i].TypeButton)
            {
                _powersTuning[i].Select();
            }
            else
            {
                _powersTuning[i].Unselect();
            }
        }

        for (int i = 0; i < _aeroTuning.Length; i++)
        {
            if (playerCar.AeroTuning.Type == _aeroTuning[i].TypeButton)
            {
                _aeroTuning[i].Select();
            }
            else
            {
                _aeroTuning[i].Unselect();
            }
        }

        for (int i = 0; i < _lapsItems.Length; i++)
        {
            if (_lapsItems[i].NumLap == 1)
            {
                _lapsItems[i].Select();
            }
            else
            {
                _lapsItems[i].Unselect();
            }
        }

        for (int i = 0; i < _tyresSelect.Length; i++)
        {
            if (playerCar.SettedTyres.compound == _tyresSelect[i].TypeButton)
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
    /// Null data means driver D1 in qualifying mode with no CarLog. Anything else must be a boxed
    /// PitWallQualData or the cast throws.
    /// </summary>
    public override void SetObjectData(System.Object data)
    {
        if (data == null)
        {
            _data = new PitWallQualData(DriverPlayerSelection.D1, false);
        }
        else
        {
            _data = (PitWallQualData)data;
        }
    }

    /// <summary>
    /// The tutorial tooltip waits for the enter animation. It is anchored to the object named "TT"
    /// plus the id, e.g. "TTpu2".
    /// </summary>
    public override void EnterAnimationComplete()
    {
        _CheckTutorial();
    }

    private void _CheckTutorial()
   {
        if (IxvoZo.InstantiatedSingleton<UserState>.Instance.CurrentUser.TutorialActive)
       {
            TooltipPopup ttp = IxvoZo.InstantiatedSingleton<TooltipController>.Instance.GetTTPPFromId("pu2");
            IxvoZo.InstantiatedSingleton<TooltipController>.Instance.CreatePopup(ttp.Id, GameObject.Find("TT" + ttp.Id));
        }
    }
}
