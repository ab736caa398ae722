/*
 * Builds the race result screen and decides where the player goes next. Awake turns the ranking
 * into rows: it writes positions 1 to n onto the cars and creates one renderer per car with the
 * leader as reference. It also sets each row's colour, fastest-lap icon and sponsor marker.
 * CheckSponsorObjective shows the sponsor result modal when a main sponsor is set, then calls
 * CheckWinsAndPodium, or calls it directly. CheckWinsAndPodium sends a podium-worthy result to the
 * podium screen and any other result to OnConfirm, which loads the dashboard or opens the rewards
 * overlay.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using IxvoZo;
using PrineFen;
using PrineFen.Teams;
using MellaNo;
using DRAVINOR.SponsorObjectiveResultModal;

public class RaceResult : NavigationScreen
{
    [SerializeField]
    private Text _cName;
    [SerializeField]
    private Text _round;
    [SerializeField]
    private Image _tierLogo;
    [SerializeField]
    private GameObject _itemPrefab;
    [SerializeField]
    private Transform _rankList;
    [SerializeField]
    protected Color _playerColor;
    [SerializeField]
    protected Color _evenColor;
    [SerializeField]
    protected Color _oddColor;

    protected override void Awake()
    {
        base.Awake();

        List<ManagerialCar> ranks = new List<ManagerialCar>();
        ranks = SceneSingleton<RaceManagerialManager>.Instance.GetPartialRank();
        // The first ranked car is the reference for every row's gap and lap deficit; an empty
        // ranking fails here.
        ManagerialCar fastestCar = ranks[0];

        for (int i = 0; i < ranks.Count; i++)
        {
            // Positions are written before Init so each row's _Refresh reads them. They stay on
            // the cars for the podium check and the podium screen.
            ranks[i].Position = i + 1;

            GameObject item = Instantiate(_itemPrefab);
            // worldPositionStays false keeps the prefab's local layout under the list.
            item.transform.SetParent(_rankList, false);
            DRAVINOR.RaceResult.RaceResultRenderer it = item.GetComponent<DRAVINOR.RaceResult.RaceResultRenderer>();
            it.Init(new DRAVINOR.RaceResult.RaceResultData(ranks[i], fastestCar));

            // The index is zero-based, so the first row takes the even colour.
            if (i % 2 == 0)
            {
                it.SetBgColor(_evenColor);
            }
            else
            {
                it.SetBgColor(_oddColor);
            }

            // This is applied after the stripe colour so a player row always shows the player
            // colour.
            if (ranks[i].isPlayerCar)
            {
                it.SetBgColor(_playerColor);
            }

            it.SetFastestLap(SceneSingleton<RaceManagerialManager>.Instance.BestRaceLapCar == ranks[i]);

            // The marker goes on the row whose 1-based position equals the sponsor's minPos, e.g.
            // minPos 3 marks the third row.
            it.ShowSponsor(InstantiatedSingleton<SponsorState>.Instance.mainSponsor != null && InstantiatedSingleton<SponsorState>.Instance.mainSponsor.raceReward.minPos == i + 1);
        }

        _cName.text = InstantiatedSingleton<ChampionshipController>.Instance.NextCircuit.circuitName;
        _round.text = string.Format("{0} {1}", Translate.l("Generic.Race"), InstantiatedSingleton<ChampionshipController>.Instance.NextCircuit.round.ToString());
        _tierLogo.sprite = InstantiatedSingleton<TeamToolbox>.Instance.GetTierLogo(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.Tier);
    }

    public override void EnterScreen()
    {
        AudioConfiguration.instance.postrace.Play();
        screenType = GameScreens.RaceResult;

        base.EnterScreen();
    }

    public override void LeaveScreen(GameScreens newOne)
    {
        AudioConfiguration.instance.postrace.Stop(0.0f);
        base.LeaveScreen(newOne);
    }

    public override void Refresh()
    {

    }

    public void CheckSponsorObjective()
    {
        if (InstantiatedSingleton<SponsorState>.Instance.IsMainSponsorSetted)
        {
            SponsorObjectiveResultModalVO sorsco = new SponsorObjectiveResultModalVO(RewardAndObjectiveType.Race, SceneSingleton<RaceManagerialManager>.Instance.PlayerCar1, SceneSingleton<RaceManagerialManager>.Instance.PlayerCar2);
            // CheckWinsAndPodium runs from the modal's close callback, so navigation waits until
            // the modal is dismissed.
            ScreenManager.Instance.OpenModal(ModalScreens.SponsorObjectiveResultModal, sorsco, () =>
            {
                CheckWinsAndPodium();
            });
        }
        else
        {
            CheckWinsAndPodium();
        }
    }

    private void CheckWinsAndPodium()
    {
        // The podium screen also opens when no player car reached the top three but one of them
        // set the race's fastest lap.
        if (SceneSingleton<RaceManagerialManager>.Instance.PlayerCar1.Position <= 3
            || SceneSingleton<RaceManagerialManager>.Instance.PlayerCar2.Position <= 3
            || SceneSingleton<RaceManagerialManager>.Instance.BestRaceLapCar == SceneSingleton<RaceManagerialManager>.Instance.PlayerCar1
            || SceneSingleton<RaceManagerialManager>.Instance.BestRaceLapCar == SceneSingleton<RaceManagerialManager>.Instance.PlayerCar2)
        {
            ScreenManager.Instance.ChangeScreen(GameScreens.RacePodium);
        }
        else
        {
            OnConfirm();
        }
    }

    public void OnConfirm()
    {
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
        InstantiatedSingleton<DradeVio.Teams.TeamsController>.Instance.AddFirstTestDriver(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team); 
        InstantiatedSingleton<DradeVio.Teams.TeamsController>.Instance.AddSecondTestDriver(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team);
        
        Dashboard.returningFromRace = true;
        LoadingScreenManager.LoadScene(SceneIndexMap.Dashboard);
    }
}
