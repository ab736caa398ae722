/*
 * Registration screen that tags itself on entry and moves to MyTeam through CreateTeamBtn.
 * ShareStartMenu calls it once the social sign-in chain ends.
 */
using MellaNo;
using IxvoZo;
using UnityEngine;
using UnityEngine.UI;

public class UserRegistration : NavigationScreen
{
   public override void EnterScreen()
    {
        screenType = GameScreens.UserRegistration;
        base.EnterScreen();
    }

    public override void LeaveScreen(GameScreens newOne)
    {
        base.LeaveScreen(newOne);
    }

    public void CreateTeamBtn()
    {
        ScreenManager.Instance.ChangeScreen(GameScreens.MyTeam, false, null, true);
    }

    public override void Refresh()
    {
    }
}
