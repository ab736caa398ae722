using UnityEngine;

public class MyTeamCarZoom : NavigationScreen
{
    /// <summary>
    /// The screen type is set before base.EnterScreen so the base sees this screen's type.
    /// </summary>
    public override void EnterScreen()
    {
        screenType = MellaNo.GameScreens.MyTeamCarZoom;
        base.EnterScreen();
    }

    public override void LeaveScreen(MellaNo.GameScreens newOne)
    {
        base.LeaveScreen(newOne);
    }
}
