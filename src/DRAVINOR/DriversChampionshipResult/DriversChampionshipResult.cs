/*
 * Builds the drivers' championship standings screen and sends the player on to the constructors'
 * result. Awake runs once. It takes the ranked drivers from the ChampionshipController and creates
 * one DriversChampionshipResultRenderer row per driver under _rankList. While doing so it records
 * which positions belong to the user's team. CheckSponsorObjective then passes those positions to
 * the sponsor objective modal, or skips the modal, and both paths end in OnConfirm. Each row shows
 * its own driver data, and the row's team colour is looked up from the team's livery code.
 */
using DRAVINOR.DriversChampionshipResult;
using PrineFen;
using PrineFen.Teams;
using MellaNo;
using IxvoZo;
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

public class DriversChampionshipResult : GameScreen
{
    [SerializeField] private Text _championshipName;
    [SerializeField] private Text _round;
    [SerializeField] private Image _tierLogo;

    [SerializeField]
    private GameObject _itemPrefab;

    [SerializeField]
    private Transform _rankList;
    
    [SerializeField] protected Color _playerColor;
    [SerializeField] protected Color _evenColor;
    [SerializeField] protected Color _oddColor;

    /// <summary>
    /// 1-based standings positions of every driver on the user's team, filled in Awake and read by
    /// CheckSponsorObjective. A team with drivers in 3rd and 7th gives {3, 7}.
    /// </summary>
    private List<int> ranks = new List<int>();

    protected override void Awake()
    {
        base.Awake();

        // The list order is taken as the final ranking, so index i becomes position i + 1.
        var ranksCm = InstantiatedSingleton<ChampionshipController>.Instance.GetRankDrivers();
        for (int i = 0; i < ranksCm.Count; i++)
        {
            var driverCm = ranksCm[i];
            var rowGO = Instantiate(_itemPrefab);
            rowGO.transform.SetParent(_rankList, false);

            var raw = rowGO.GetComponent<DriversChampionshipResultRenderer>();
            raw.SetPos(i + 1);

            // Rows alternate backgrounds: index 0 (position 1) uses the even colour and index 1
            // (position 2) uses the odd colour.
            if (i % 2 == 0)
            {
                raw.SetBgColor(_evenColor);
            }
            else
            {
                raw.SetBgColor(_oddColor);
            }

            // This call comes after the alternating colour, so the player colour replaces it on
            // the user's team rows.
            if (driverCm.teamId == InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.Id)
            {
                raw.SetBgColor(_playerColor);
            }

            // The same team test decides which positions go into ranks, so every highlighted row
            // is also reported to the sponsor modal.
            if (driverCm.teamId == InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.Id)
            {
                ranks.Add(i + 1);
            }

            raw.SetData(driverCm);

            rowGO.name = driverCm.driver.GetFullName();

            // The sponsor marker appears only on the row whose position equals the secondary
            // driver sponsor's seasonReward.minPos. If no such sponsor is set, no row shows it.
            raw.ShowSponsor(InstantiatedSingleton<SponsorState>.Instance.secondarySponsorPilot != null &&
                            InstantiatedSingleton<SponsorState>.Instance.secondarySponsorPilot.seasonReward.minPos ==
                            i + 1);
        }

        _championshipName.text = InstantiatedSingleton<ChampionshipController>.Instance.championShipName;
        _round.text = "Round: [TBD]";
        _tierLogo.sprite = InstantiatedSingleton<TeamToolbox>.Instance.GetTierLogo(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.Tier);
    }

    public override void EnterScreen()
    {
        screenType = GameScreens.DriversChampionshipResult;
    }

    public override void LeaveScreen(GameScreens newOne)
    {
        _Transition();
        _Exit();
    }

    /// <summary>
    /// If a driver sponsor is set, a modal reports the recorded positions and OnConfirm runs when
    /// it closes. Otherwise OnConfirm runs at once. Either way the flow continues to the
    /// constructors' result screen.
    /// </summary>
    public void CheckSponsorObjective()
    {
        if (InstantiatedSingleton<SponsorState>.Instance.IsDriverSponsorSetted)
        {
            var vo =
                new DRAVINOR.SponsorObjectiveResultModal.SponsorObjectiveResultModalVO(
                    RewardAndObjectiveType.DriversChampionship, ranks);
            Singleton<ScreenManager>.Instance.OpenModal(ModalScreens.SponsorObjectiveResultModal, vo, () => OnConfirm());
        }
        else
        {
            OnConfirm();
        }
    }

    public override void Refresh()
    {
    }

    public override void SetObjectData(object data)
    {
    }

    public override void Back()
    {
        base.Back();
    }
    
    /// <summary>
    /// Shared exit of the standings flow, reached from the modal callback or directly from
    /// CheckSponsorObjective.
    /// </summary>
    public void OnConfirm()
    {
        Singleton<ScreenManager>.Instance.ChangeScreen(GameScreens.ConstructorsChampionshipResult);
    }
}

namespace DRAVINOR.DriversChampionshipResult
{
    public class DriversChampionshipResultRenderer : MonoBehaviour
    {
        [SerializeField] protected Text _pos;
        [SerializeField] protected Text _driver;
        [SerializeField] protected Text _team;
        [SerializeField] protected Text _points;

        [SerializeField]
        protected Image _teamColor;

        [SerializeField] protected Image _bg;

        [SerializeField]
        protected GameObject _sponsor;

        private DriverRank _data;

        public void SetBgColor(Color color)
        {
            _bg.color = color;
        }

        public void ShowSponsor(bool visible)
        {
            _sponsor.SetActive(visible);
        }

        public void SetPos(int pos)
        {
            _pos.text = pos.ToString();
        }

        public void SetData(DriverRank data)
        {
            _data = data;
            Refresh();
        }

        /// <summary>
        /// Reads the stored DriverRank, so it needs SetData to have run first. The team is fetched
        /// by id from the ChampionshipController to get its livery colour code for the colour
        /// strip.
        /// </summary>
        protected void Refresh()
        {
            _driver.text = _data.driver.GetFullName();
            _team.text = _data.teamName;
            _points.text = _data.points.ToString();

            var team = InstantiatedSingleton<ChampionshipController>.Instance.GetTeamById(_data.teamId);
            _teamColor.color = InstantiatedSingleton<TeamToolbox>.Instance.GetTeamLiveryColor(team.LiveryColorCode);
        }
    }
}
