/*
 * Shows the post-race podium. EnterScreen starts the post-race music at low volume. If either
 * player car finished in the top three, it plays one podium sound and shows the congratulation
 * title and the laurel for the better player position. Otherwise it plays the other sound and the
 * plain title. It then shows the fastest lap and fills three podium slots from the race ranking.
 * LeaveScreen and Back stop the podium sounds, LeaveScreen also restores the music volume, and
 * OnConfirm either loads the dashboard or opens the rewards overlay.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using PrineFen;
using PrineFen.Teams;
using PrineFen.TeamMembers;
using IxvoZo;
using DradeVio.Teams;
using MellaNo;

public class RacePodium : GameScreen
{
    [SerializeField]
    private Text title;
    [SerializeField]
    private Text fastestLapName;
    [SerializeField]
    private Text fastestLapTime;
    [SerializeField]
    private Image laurel;
    [SerializeField]
    private Text freeHCValue;
    [SerializeField]
    private DRAVINOR.RacePodium.RacePodiumDriver driver1;
    [SerializeField]
    private DRAVINOR.RacePodium.RacePodiumDriver driver2;
    [SerializeField]
    private DRAVINOR.RacePodium.RacePodiumDriver driver3;

    protected override void Awake()
    {
        base.Awake();
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public override void EnterScreen()
    {
        screenType = GameScreens.RacePodium;

        // LeaveScreen puts the volume back to 1.0, because the result screen plays the same
        // post-race track.
        AudioConfiguration.instance.postrace.volumeMultiplier = 0.25f;
        AudioConfiguration.instance.postrace.Play();

        if (SceneSingleton<RaceManagerialManager>.Instance.PlayerCar1.Position <= 3
           || SceneSingleton<RaceManagerialManager>.Instance.PlayerCar2.Position <= 3)
        {
            AudioConfiguration.instance.podiumNoApplause.Play();
            title.text = Translate.l("podium.congratulations");
            laurel.gameObject.SetActive(true);
            // The lower position is chosen, e.g. car 1 third and car 2 first loads laurel-1; if
            // the values are equal, car 2's position is used.
            int position = SceneSingleton<RaceManagerialManager>.Instance.PlayerCar1.Position < SceneSingleton<RaceManagerialManager>.Instance.PlayerCar2.Position ? SceneSingleton<RaceManagerialManager>.Instance.PlayerCar1.Position : SceneSingleton<RaceManagerialManager>.Instance.PlayerCar2.Position;
            Sprite sprite = Resources.Load<Sprite>("Sprites/Podium/laurel-" + position);
            laurel.sprite = sprite;
        }
        else
        {
            AudioConfiguration.instance.podiumApplause.Play();
            title.text = Translate.l("podium.title");
            laurel.gameObject.SetActive(false);
        }

        fastestLapName.text = SceneSingleton<RaceManagerialManager>.Instance.BestRaceLapCar.Driver.GetFullName(true);
        fastestLapTime.text = Utils.formatTimeMillis(SceneSingleton<RaceManagerialManager>.Instance.BestRaceLapCar.BestTimeLap);
        freeHCValue.text = "1";

        // Needs at least three ranked cars; indexes 0 to 2 go to driver1 to driver3.
        List<ManagerialCar> topCars = new List<ManagerialCar>(SceneSingleton<RaceManagerialManager>.Instance.GetPartialRank());
        driver1.Car = topCars[0];
        driver2.Car = topCars[1];
        driver3.Car = topCars[2];
    }

    public override void LeaveScreen(GameScreens newOne)
    {
        AudioConfiguration.instance.podiumApplause.Stop(0.0f);
        AudioConfiguration.instance.podiumNoApplause.Stop(0.0f);
        AudioConfiguration.instance.postrace.volumeMultiplier = 1.0f;
        AudioConfiguration.instance.postrace.Stop(0.0f);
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
        AudioConfiguration.instance.podiumApplause.Stop(0.0f);
        AudioConfiguration.instance.podiumNoApplause.Stop(0.0f);
        base.Back();
    }

    public void OnConfirm()
    {
        AudioConfiguration.instance.podiumApplause.Stop(0.0f);
        AudioConfiguration.instance.podiumNoApplause.Stop(0.0f);

        if (InstantiatedSingleton<ChampionshipController>.Instance.HasRewardForCurrentTrack())
        {
            _ToDashboard();
        }
        else
        {
            ScreenManager.Instance.OpenOverlay(OverlayScreens.RewardsOverlay);
        }
    }

    private void _ToDashboard ()
    {
        InstantiatedSingleton<TeamsController>.Instance.AddFirstTestDriver(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team); 
        InstantiatedSingleton<TeamsController>.Instance.AddSecondTestDriver(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team);
        
        // The static flag is set before the scene load so the dashboard can tell that it follows a
        // race.
        Dashboard.returningFromRace = true;
        LoadingScreenManager.LoadScene(SceneIndexMap.Dashboard);
    }

    public void OnShareClick()
    {
    }
}
