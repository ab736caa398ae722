/*
 * Builds the constructors' standings screen when it wakes up. One row is spawned per ranked team,
 * numbered from one and striped by index. A row is highlighted when it belongs to the user's team,
 * and it is flagged when its position matches the secondary constructor sponsor's reward position.
 * The user's position is stored in rank, which CheckSponsorObjective and OnConfirm read later.
 * After confirming, first place awards a trophy and opens the prize screen. Any other place shows
 * rewards, unless the championship already has them, and then returns to championship selection.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using PrineFen;
using PrineFen.Teams;
using IxvoZo;
using DradeVio.Teams;
using MellaNo;

public class ConstructorsChampionshipResult : MellaNo.GameScreen
{
    [SerializeField] private Text _championshipName;
    [SerializeField] private Text _round;
    [SerializeField] private Image _tierLogo;

    [SerializeField] private GameObject _itemPrefab;
    [SerializeField] private Transform _rankList;

    [SerializeField] protected Color _playerColor;
    [SerializeField] protected Color _evenColor;
    [SerializeField] protected Color _oddColor;

    /// <summary>
    /// This is the user's team position, counted from 1 and set in Awake. It stays 0 when the team
    /// is not in the standings, and OnConfirm treats 0 as not first.
    /// </summary>
    private int rank;

    protected override void Awake()
    {
        base.Awake();

        // The standings are read only here, and Refresh does nothing, so later changes are not
        // shown on this screen.
        List<TeamRank> drivers = ChampionshipController.Instance.GetRankConstructors();

        for (int i = 0; i < drivers.Count; i++)
        {
            TeamRank data = drivers[i];
            GameObject instance = Instantiate(_itemPrefab) as GameObject;
            instance.transform.SetParent(_rankList, false);
            DRAVINOR.ConstructorsChampionshipResult.ConstructorsChampionshipResultRenderer renderer = instance.GetComponent<DRAVINOR.ConstructorsChampionshipResult.ConstructorsChampionshipResultRenderer>();

            // Positions count from 1, so index 0 is shown as 1.
            renderer.SetPos(i+1);

            // Indices 0, 2 and 4 (positions 1, 3 and 5) take the even colour, and the rest take
            // the odd colour.
            if (i % 2 == 0)
            {
                renderer.SetBgColor(_evenColor);
            }
            else
            {
                renderer.SetBgColor(_oddColor);
            }

            // The user's row replaces its stripe colour, and its position is stored for the
            // sponsor objective and the trophy check.
            if (data.team.Id == UserState.Instance.CurrentUser.Team.Id)
            {
                renderer.SetBgColor(_playerColor);

                rank = i + 1;
            }

            renderer.SetData(data);

            instance.name = data.team.Name;

            // The marker goes on the row whose position equals the sponsor reward's minPos; for
            // example, minPos 3 marks the third row. Without a secondary sponsor, no row is
            // marked.
            renderer.ShowSponsor(SponsorState.Instance.secondarySponsorConstructor != null && SponsorState.Instance.secondarySponsorConstructor.seasonReward.minPos == i + 1);
        }

        _championshipName.text = ChampionshipController.Instance.championShipName;
        _round.text = "Round: [TBD]";
        _tierLogo.sprite = TeamToolbox.Instance.GetTierLogo(UserState.Instance.CurrentUser.Team.Tier);
    }

    public override void EnterScreen()
    {
        screenType = MellaNo.GameScreens.ConstructorsChampionshipResult;
    }

    public override void LeaveScreen(MellaNo.GameScreens newOne)
    {
        _Transition();
        _Exit();
    }

    public override void Refresh()
    {

    }

    /// <summary>
    /// When a constructor sponsor is set, the objective modal runs first and OnConfirm runs when it
    /// closes. Otherwise OnConfirm runs at once.
    /// </summary>
    public void CheckSponsorObjective()
    {
        if(SponsorState.Instance.IsConstructorSponsorSetted)
        {
            // The stored rank is passed so the modal can check the sponsor objective against the
            // user's final position.
            DRAVINOR.SponsorObjectiveResultModal.SponsorObjectiveResultModalVO data = new DRAVINOR.SponsorObjectiveResultModal.SponsorObjectiveResultModalVO(RewardAndObjectiveType.ConstructorsChampionship, rank);

            MellaNo.ScreenManager.Instance.OpenModal(MellaNo.ModalScreens.SponsorObjectiveResultModal, data, () => { OnConfirm(); });
        }
        else
        {
            OnConfirm();
        }
    }

    public override void SetObjectData(object data)
    {

    }

    public override void Back()
    {
        base.Back();
    }

    public void OnConfirm()
    {
        // Only rank 1 earns a trophy at the user's current tier. Rank 0 (team not listed) goes to
        // the other branch.
        if(rank == 1)
        {
            TeamsController.Instance.IncreaseTrophies(UserState.Instance.CurrentUser.Team, UserState.Instance.CurrentUser.Team.Tier);

            ScreenManager.Instance.ChangeScreen(MellaNo.GameScreens.ConstructorsChampionshipPrize, false, null);
        }
        else
        {
            // When the current championship already has a reward, the rewards overlay is skipped.
            if (ChampionshipController.Instance.HasRewardOnCurrentChampionship)
            {
                ToTutorialChampionship();
                return;
            }

            // Championship selection opens only when the rewards overlay is closed.
            ScreenManager.Instance.OpenOverlay(MellaNo.OverlayScreens.RewardsOverlay, null, null, () => 
            {
                ToTutorialChampionship();
            }, new RewardsOverlay.RewardOverlayData(RewardAndObjectiveType.DriversChampionship, null, null), null);
        }
    }

    public void ToTutorialChampionship()
    {
        ScreenManager.Instance.ChangeScreen(MellaNo.GameScreens.ChampionshipSelection, false, null);
    }
}
