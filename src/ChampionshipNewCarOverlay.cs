using MellaNo;

/// <summary>
/// Shown by ChampionshipSelection once the next tier is bought: the tier's new car.
/// </summary>
public class ChampionshipNewCarOverlay : OverlayScreen
{
    public override void EnterScreen()
    {
        screenType = OverlayScreens.ChampionshipNewCarOverlay;
    }

    public override void LeaveScreen()
    {
    }
}
