/*
 * Checks one-time tutorial tips. Each tip that shows sets a HasSeenTip_<id> flag in PlayerPrefs,
 * which survives a restart and keeps the tip from showing again. The first test follows screen tip
 * s2 and popup tips pu1 and pu2 on the qualifying screens. The second test finds no tip after a
 * quit and restart, or with the tutorial switched off.
 */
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
            // The seen flag is already set while the tip is still on screen.
            Assert.Equal(1, PlayerPrefs.GetInt("HasSeenTip_s2", 0));

            // Closed as a phone closes it (no quit): the first launch goes on, the tip stays seen.
            GameRun.Restart();
            Assert.True(UserState.Instance.CurrentUser.FirstLaunch);
            GameRun.Do("call StartAppMenu StartAppMenu.NewCarrerBtn");
            GameRun.Do("wait 2");
            Assert.Equal(GameScreens.MyTeam, ScreenManager.Instance.CurrentScreenType);
            // tree throws ArgumentException when no object has that name, so this asserts that the
            // modal is absent.
            Assert.Throws<System.ArgumentException>(() => GameRun.Do("tree GenericMessageModal"));

            // A popup tip shows on the object that its screen holds for it, once: pu1 on the qualifying panel,
            // pu2 on the pit wall the first time it opens.
            QualifyingTests.ToQualifying();
            Assert.Contains("BodyText [Text] \"Tap a driver to send him out on track.\"", GameRun.Do("tree ControlPanelQualify/TTpu1"));
            var pitWall = new System.Collections.Generic.List<string>();
            // Opens the pit wall twice: the first opening should show pu2, and the second nothing.
            for (int i = 0; i < 2; i++)
            {
                GameRun.Do("call ControlPanelQualify ControlPanelQualify.OnPitstopD1");
                GameRun.Do("wait 1");
                pitWall.Add(GameRun.Do("tree PitWallQual/TTpu2"));
                // Cancel closes the pit wall, so the next pass opens it again.
                GameRun.Do("call PitWallQual PitWallQual.Cancel");
                GameRun.Do("wait 1");
            }
            Assert.Contains("BodyText [Text] \"Choose tyres, tuning and the number of laps, then confirm.\"", pitWall[0]);
            Assert.DoesNotContain("Tooltip", pitWall[1]);
            Assert.Equal((1, 1), (PlayerPrefs.GetInt("HasSeenTip_pu1", 0), PlayerPrefs.GetInt("HasSeenTip_pu2", 0)));
        }

        [Fact]
        public void NoTipOnceTheFirstLaunchOrTheTutorialIsOver()
        {
            GameRun.Boot();
            GameRun.Do("quit");
            // Unlike the plain restart in the other test, quitting first ends the first launch, so
            // New career goes straight to MyTeam with no tip.
            GameRun.Restart();
            GameRun.Do("call StartAppMenu StartAppMenu.NewCarrerBtn");
            GameRun.Do("wait 2");
            Assert.Equal(GameScreens.MyTeam, ScreenManager.Instance.CurrentScreenType);
            Assert.Throws<System.ArgumentException>(() => GameRun.Do("tree GenericMessageModal"));

            GameRun.Boot();
            // A fresh boot with the tutorial turned off, so the championship-selection path must
            // show no tip either.
            UserState.Instance.CurrentUser.TutorialActive = false;
            GameRun.Do("options SubscribeTeamToLevel");
            GameRun.Do("wait 2");
            Assert.Equal(GameScreens.ChampionshipSelection, ScreenManager.Instance.CurrentScreenType);
            Assert.Throws<System.ArgumentException>(() => GameRun.Do("tree GenericMessageModal"));
            // A sum of 0 means neither s1 nor s2 was marked seen.
            Assert.Equal(0, PlayerPrefs.GetInt("HasSeenTip_s1", 0) + PlayerPrefs.GetInt("HasSeenTip_s2", 0));
        }
    }
}
