/*
 * Runs the pre-race overview screen for the player's two cars. EnterScreen starts the pre-race
 * music and sets the radio-orders button. After a two-frame wait it finds both player cars in the
 * qualifying results and calls Refresh. Refresh fills the weather animation, circuit, round, lap
 * count, both driver panels and the main sponsor's race objective and bonus. Each setup button
 * opens the qualifying pit-wall overlay for one car and refreshes when it closes, and two handlers
 * leave the screen for radio orders or for the race.
 */
using PrineFen.TeamMembers;
using UnityEngine;
using UnityEngine.UI;
using IxvoZo;
using PrineFen;
using MellaNo;

public class RaceOverview : NavigationScreen
{
    #region Attributes

    [SerializeField]
    private Text circuitName;
    [SerializeField]
    private Text round;
    [SerializeField]
    private Text lapsValue;
    [SerializeField]
    private Animator _meteoIcon;
    [SerializeField]
    private Text sponsorObjectiveValue;
    [SerializeField]
    private Text sponsorBonusValue;
    [SerializeField]
    private DRAVINOR.RaceOverview.RaceOverviewDriverInfo driver1Info;
    [SerializeField]
    private DRAVINOR.RaceOverview.RaceOverviewDriverInfo driver2Info;
    [SerializeField]
    private GameObject roButton;

    private CarLog _c1;
    private CarLog _c2;
    private string currentMeteoEvent;

    #endregion

    #region Methods

    public override void EnterScreen()
    {
        AudioConfiguration.instance.prerace.Play();
        screenType = GameScreens.RaceOverview;
        stackScreens.Clear();
        base.EnterScreen();

        if (InstantiatedSingleton<UserState>.Instance.CurrentUser.TutorialActive)
        {
            // During the tutorial the button appears only once the team has more than one race and
            // the first launch is over, e.g. NumRaces 1 keeps it hidden.
            roButton.SetActive(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.NumRaces > 1 && !InstantiatedSingleton<UserState>.Instance.CurrentUser.FirstLaunch);
        }
        else
        {
            roButton.SetActive(true);
        }

        // Refresh must run after _SetPlayerCars because it passes _c1 and _c2 to the driver
        // panels, whose Data setter reads from the value.
        IxvoZo.Utils.CallWaitFrameCoroutine(() =>
        {
            _SetPlayerCars();
            Refresh();
        }, 2);
    }

    public override void LeaveScreen (GameScreens newOne)
    {
        AudioConfiguration.instance.prerace.Stop(0.0f);
        base.LeaveScreen(newOne);
    }

    public override void Refresh()
    {
        if (DradeVio.EventSystem.MeteoEventSystem.Instance.currEvent != null)
        {
            MeteoEvent me = DradeVio.EventSystem.MeteoEventSystem.Instance.currEvent;
            string cachedIconID = string.Format("Sprites/UI/{0}-icon", DradeVio.EventSystem.MeteoEventSystem.Instance.currEvent.eventName.ToLower());
            Sprite cachedIcon = IxvoZo.SpritesCache.Instance.GetItemWithKey(cachedIconID);
            // The animator trigger fires only when the event name changes, so later refreshes,
            // such as after the pit-wall overlay closes, don't restart the weather animation.
            if (currentMeteoEvent == null || currentMeteoEvent != DradeVio.EventSystem.MeteoEventSystem.Instance.currEvent.eventName.ToLower())
            {
                currentMeteoEvent = DradeVio.EventSystem.MeteoEventSystem.Instance.currEvent.eventName.ToLower();
                _meteoIcon.SetTrigger(DradeVio.EventSystem.MeteoEventSystem.Instance.currEvent.eventName.ToLower());
            }
        }

        circuitName.text = InstantiatedSingleton<ChampionshipController>.Instance.NextCircuit.circuitName;
        lapsValue.text = SceneSingleton<RaceManagerialManager>.Instance.numLaps.ToString();
        round.text = string.Format("{0} {1}", Translate.l("Generic.Race"), InstantiatedSingleton<ChampionshipController>.Instance.NextCircuit.round.ToString());
        driver1Info.Data = _c1;
        driver2Info.Data = _c2;

        bool hasMainSponsor = InstantiatedSingleton<SponsorState>.Instance.IsMainSponsorSetted;
        // Without a main sponsor, the bonus shows 0 and the objective a slash.
        if (hasMainSponsor)
        {
            sponsorObjectiveValue.text = InstantiatedSingleton<SponsorState>.Instance.mainSponsor.RaceObjective;
            sponsorBonusValue.text = IxvoZo.Formatters.KiloFormat(InstantiatedSingleton<SponsorState>.Instance.mainSponsor.raceReward.scReward);
        }
        else
        {
            sponsorBonusValue.text = "0";
            sponsorObjectiveValue.text = "/";
        }
    }

    /// <summary>
    /// Player cars are matched by numCar 1 or 2. A car not found leaves its field as it was, and if
    /// there are duplicates the later entry in QualResult wins.
    /// </summary>
    private void _SetPlayerCars ()
    {
        for (int i = 0; i < SceneSingleton<RaceManagerialManager>.Instance.QualResult.Count; i++)
        {
            CarLog c = SceneSingleton<RaceManagerialManager>.Instance.QualResult[i];
            if (c.isPlayerCar && (int)c.numCar == 1)
            {
                _c1 = c;
            }
            else if (c.isPlayerCar && (int)c.numCar == 2)
            {
                _c2 = c;
            }
        }
    }

    public void Car1SetupClick ()
    {
        // Nothing happens until the deferred lookup in EnterScreen has found this car.
        if (_c1 != null)
        {
            ScreenManager.Instance.OpenOverlay(OverlayScreens.PitWallQual, null, null, delegate {
                Refresh();
            }, new PitWallQual.PitWallQualData(DriverPlayerSelection.D1, true, _c1));
        }
    }

    public void Car2SetupClick ()
    {
        if (_c2 != null)
        {
            ScreenManager.Instance.OpenOverlay(OverlayScreens.PitWallQual, null, null, delegate {
                Refresh();
            }, new PitWallQual.PitWallQualData(DriverPlayerSelection.D2, true, _c2));
        }
    }

    public void RadioOrdersClick ()
    {
        // The flag is set false here and true in GoToRaceClick, so only leaving for the race flags
        // this screen for destruction.
        destroyWhenLeaves = false;
        ScreenManager.Instance.ChangeScreen(GameScreens.RadioOrders, false, GameScreens.RaceOverview);
    }

    public void GoToRaceClick()
    {
        destroyWhenLeaves = true;
        stackScreens.Clear();

        // FirstLaunch is cleared only while the tutorial is active. Once it is cleared, the
        // radio-orders button can show on later entries when the team has more than one race.
        if (InstantiatedSingleton<UserState>.Instance.CurrentUser.TutorialActive && InstantiatedSingleton<UserState>.Instance.CurrentUser.FirstLaunch)
        {
            InstantiatedSingleton<UserState>.Instance.CurrentUser.FirstLaunch = false;
        }

        ScreenManager.Instance.ChangeScreen(GameScreens.ControlPanelRace);
    }
    #endregion
}
