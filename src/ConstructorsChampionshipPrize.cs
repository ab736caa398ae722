using MellaNo;
using PrineFen;

/// <summary>
/// Shown by ConstructorsChampionshipResult on first place. OnConfirm pays the season's rewards as the
/// other places do, then goes to championship selection.
/// </summary>
public class ConstructorsChampionshipPrize : GameScreen
{
    public override void EnterScreen()
    {
        screenType = GameScreens.ConstructorsChampionshipPrize;
    }

    public override void LeaveScreen(GameScreens newOne)
    {
        _Transition();
        _Exit();
    }

    public override void Refresh()
    {
    }

    public override void SetObjectData(object data)
    {
    }

    public void OnConfirm()
    {
        // With a reward on the current championship, the rewards overlay is skipped.
        if (ChampionshipController.Instance.HasRewardOnCurrentChampionship)
        {
            ScreenManager.Instance.ChangeScreen(GameScreens.ChampionshipSelection, false, null);
            return;
        }

        ScreenManager.Instance.OpenOverlay(OverlayScreens.RewardsOverlay, null, null, () =>
        {
            ScreenManager.Instance.ChangeScreen(GameScreens.ChampionshipSelection, false, null);
        }, new RewardsOverlay.RewardOverlayData(RewardAndObjectiveType.DriversChampionship, null, null), null);
    }
}
