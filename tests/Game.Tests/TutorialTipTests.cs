using MellaNo;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TutorialTipTests
    {
        [Fact]
        public void ATipShowsOnceAndStaysSeenWhenTheGameIsClosedAndOpenedAgain()
        {
            GameRun.Boot();
            GameRun.Do("call StartAppMenu StartAppMenu.NewCarrerBtn");
            GameRun.Do("wait 2");
            string tip = GameRun.Do("tree GenericMessageModal");
            Assert.Contains("title [Text] \"Your team\"", tip);
            Assert.Contains("message [Text] \"Give your team a name, a logo and a livery.\"", tip);
            Assert.Equal(1, PlayerPrefs.GetInt("HasSeenTip_s2", 0));

            // Closed as a phone closes it (no quit): the first launch goes on, the tip stays seen.
            GameRun.Restart();
            Assert.True(UserState.Instance.CurrentUser.FirstLaunch);
            GameRun.Do("call StartAppMenu StartAppMenu.NewCarrerBtn");
            GameRun.Do("wait 2");
            Assert.Equal(GameScreens.MyTeam, ScreenManager.Instance.CurrentScreenType);
            Assert.Throws<System.ArgumentException>(() => GameRun.Do("tree GenericMessageModal"));
        }

        [Fact]
        public void NoTipOnceTheFirstLaunchOrTheTutorialIsOver()
        {
            GameRun.Boot();
            GameRun.Do("quit");
            GameRun.Restart();
            GameRun.Do("call StartAppMenu StartAppMenu.NewCarrerBtn");
            GameRun.Do("wait 2");
            Assert.Equal(GameScreens.MyTeam, ScreenManager.Instance.CurrentScreenType);
            Assert.Throws<System.ArgumentException>(() => GameRun.Do("tree GenericMessageModal"));

            GameRun.Boot();
            UserState.Instance.CurrentUser.TutorialActive = false;
            GameRun.Do("options SubscribeTeamToLevel");
            GameRun.Do("wait 2");
            Assert.Equal(GameScreens.ChampionshipSelection, ScreenManager.Instance.CurrentScreenType);
            Assert.Throws<System.ArgumentException>(() => GameRun.Do("tree GenericMessageModal"));
            Assert.Equal(0, PlayerPrefs.GetInt("HasSeenTip_s1", 0) + PlayerPrefs.GetInt("HasSeenTip_s2", 0));
        }
    }
}
