/*
 * Drives whole careers through the game's text commands: GameRun boots or restarts the game, and
 * each step calls a screen handler, types into a field, presses a key, waits game seconds or
 * prints part of the object tree. CreateTeam, ToDashboard and ChooseFirstChampionship are shared
 * steps that other test classes call too; they need a booted game, and ChooseFirstChampionship
 * expects the championship screen. The tests check the screen reached, label texts in printed
 * trees and the team stored in UserState, including across restarts on the same save folder.
 */
using System.IO;
using MellaNo;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class CareerTests
    {
        // New career from the title screen: the tutorial's note, then the team's name, logo and livery.
        internal static void CreateTeam(string name)
        {
            // Each wait gives the game time to open the next screen or modal before the next
            // command looks its objects up by name.
            GameRun.Do("call StartAppMenu StartAppMenu.NewCarrerBtn");
            GameRun.Do("wait 2");
            GameRun.Do("call GenericMessageModal GenericMessageModal.OkClick");
            GameRun.Do("wait 1");
            // The name is quoted so a name with spaces reaches the field as one argument.
            GameRun.Do("type nameInput \"" + name + "\"");
            // Object names with spaces are quoted the same way; the logo03 and blue chosen here
            // are the values the first test later finds on the saved team.
            GameRun.Do("call \"Logo logo03\" MyTeamLogoRenderer.ButtonClick");
            GameRun.Do("call mainSection MyTeamMainSection.ColorPickerClick");
            GameRun.Do("call \"Color blue\" MyTeamLiveryColorRenderer.ButtonClick");
            // Saving a named team moves on to championship selection, as the first test asserts
            // right after CreateTeam.
            GameRun.Do("call MyTeam MyTeam.SaveTeamData");
            GameRun.Do("wait 2");
        }

        // A new career on the Dashboard, the first launch's qualifying left behind by a restart.
        internal static void ToDashboard()
        {
            // Boot starts on a fresh save folder; quit and Restart then reopen that same folder,
            // so the team saved by CreateTeam is loaded from disk.
            GameRun.Boot();
            CreateTeam("Falcon Works");
            GameRun.Do("quit");
            GameRun.Restart();
            ChooseFirstChampionship();
        }

        internal static void ChooseFirstChampionship()
        {
            // SelectButton opens the overlay for the Rookie Cup item and OnClickChampionBtn
            // confirms it; six seconds cover loading the next screen.
            GameRun.Do("call ChampionshipItem_t01_c01 ChampionButton.SelectButton");
            GameRun.Do("call ChampionshipSelection ChampionshipSelection.OnClickChampionBtn");
            GameRun.Do("wait 6");
        }

        [Fact]
        public void NewCareerReachesTheDashboardAndContinueResumesItAfterARestart()
        {
            GameRun.Boot();
            CreateTeam("Falcon Works");
            // Right after saving the team, before any championship is picked, the game shows
            // championship selection.
            Assert.Equal(GameScreens.ChampionshipSelection, ScreenManager.Instance.CurrentScreenType);
            GameRun.Do("quit");

            // The team is still on its first turn: the game reopens on the championships, and with the
            // first launch over the choice leads to the Dashboard.
            GameRun.Restart();
            Assert.Equal(GameScreens.ChampionshipSelection, ScreenManager.Instance.CurrentScreenType);
            ChooseFirstChampionship();
            // The tree command prints each object with its components and quoted text, so these
            // asserts match exact labels: championship name, tier, month and the 50k credits.
            string header = GameRun.Do("tree Dashboard/header");
            Assert.Contains("_title [Text] \"Rookie Cup\"", header);
            Assert.Contains("_subTitle [Text] \"Tier 1\"", header);
            Assert.Contains("_season [Text] \"Jan\"", header);
            Assert.Contains("_scQnt [Text] \"50k\"", header);
            // One turn is played and the header printed afterwards is kept, so Continue after the
            // restart must show the same month and credits.
            GameRun.Do("call Dashboard Dashboard.PlayNextTurn true");
            GameRun.Do("wait 10");
            header = GameRun.Do("tree Dashboard/header");
            GameRun.Do("quit");

            GameRun.Restart();
            // Continue must be interactable after the restart, which shows the saved career was
            // found.
            Assert.DoesNotContain("(not interactable)", GameRun.Do("tree StartAppMenu/_continue"));
            GameRun.Do("call StartAppMenu StartAppMenu.ContinueBtn");
            GameRun.Do("wait 6");
            Assert.Equal(header, GameRun.Do("tree Dashboard/header"));
            Assert.Contains("\"Next round\"", GameRun.Do("tree Dashboard/turnButton"));
            var team = UserState.Instance.CurrentUser.Team;
            // One tuple compares the four saved fields: name, logo and colour from CreateTeam, and
            // the championship chosen.
            Assert.Equal(("Falcon Works", "logo03", "blue", "t01_c01"), (team.Name, team.Logo, team.LiveryColorCode, team.ChampionshipId));

            // The back key: from the Dashboard to the title screen, and there it saves and quits.
            GameRun.Do("key escape");
            GameRun.Do("wait 6");
            Assert.Equal(GameScreens.StartAppMenu, ScreenManager.Instance.CurrentScreenType);
            // The save is deleted first, so the File.Exists check after the second escape passes
            // only if quitting wrote it again.
            File.Delete(Path.Combine(GameRun.DataDir, "Saves", "LocalUserState"));
            GameRun.Do("key escape");
            Assert.True(Engine.HasQuit);
            Assert.True(File.Exists(Path.Combine(GameRun.DataDir, "Saves", "LocalUserState")));
        }

        [Fact]
        public void MyTeamFromTheDashboardEditsTheTeamAndGoesBack()
        {
            // A saved team on the Dashboard; 3000 extra credits make the balance differ from a new
            // team's, so saving edits must not reset it.
            ToDashboard();
            UserState.Instance.AddSoftCurrency(3000);
            var team = UserState.Instance.CurrentUser.Team;
            // The fields the edit screen must leave alone: credits, both driver ids and the
            // championship.
            var kept = (team.SoftCurrency, team.FirstDriver.Id, team.SecondDriver.Id, team.ChampionshipId);
            GameRun.Do("call Dashboard Dashboard.GoTo MyTeam");
            GameRun.Do("wait 2");
            string screen = GameRun.Do("tree MyTeam");
            // Opened from the Dashboard, MyTeam has back and history buttons and no create button.
            Assert.Contains("backButton [Button, BackButton", screen);
            Assert.Contains("historyButton [Button]", screen);
            Assert.DoesNotContain("createButton", screen);

            GameRun.Do("type nameInput \"Eagle Racing\"");
            GameRun.Do("call \"Logo logo01\" MyTeamLogoRenderer.ButtonClick");
            GameRun.Do("call mainSection MyTeamMainSection.ColorPickerClick");
            GameRun.Do("call \"Color red\" MyTeamLiveryColorRenderer.ButtonClick");
            GameRun.Do("call MyTeam MyTeam.SaveTeamData");
            GameRun.Do("wait 2");
            // Saving an existing team returns to the Dashboard rather than to championship
            // selection.
            Assert.Equal(GameScreens.Dashboard, ScreenManager.Instance.CurrentScreenType);
            team = UserState.Instance.CurrentUser.Team;
            Assert.Equal(("Eagle Racing", "logo01", "red"), (team.Name, team.Logo, team.LiveryColorCode));
            Assert.Equal(kept, (team.SoftCurrency, team.FirstDriver.Id, team.SecondDriver.Id, team.ChampionshipId));
        }

        [Fact]
        public void AnEmptyTeamNameOpensTheErrorModalAndCreatesNoTeam()
        {
            GameRun.Boot();
            // The same opening as CreateTeam, stopped before a name is typed.
            GameRun.Do("call StartAppMenu StartAppMenu.NewCarrerBtn");
            GameRun.Do("wait 2");
            GameRun.Do("call GenericMessageModal GenericMessageModal.OkClick");
            GameRun.Do("wait 1");

            // Saved with the name field untouched.
            GameRun.Do("call MyTeam MyTeam.SaveTeamData");

            Assert.Contains("message [Text] \"Enter a team name.\"", GameRun.Do("tree GenericMessageModal"));
            Assert.Equal(GameScreens.MyTeam, ScreenManager.Instance.CurrentScreenType);
            // HasTeam false confirms the failed save stored nothing.
            Assert.False(UserState.Instance.CurrentUser.HasTeam());
        }

        [Fact]
        public void ALockedChampionshipStaysLockedAndTheFirstLaunchGoesToQualifying()
        {
            GameRun.Boot();
            CreateTeam("Falcon Works");
            GameRun.Do("call GenericMessageModal GenericMessageModal.OkClick");
            GameRun.Do("wait 1");

            GameRun.Do("call ChampionshipItem_t01_c02 ChampionButton.SelectButton");
            // Selecting the locked c02 item leaves the selection overlay hidden, and its row still
            // shows the Locked image.
            Assert.False(ChampionshipSelection.Instance.overlay.activeSelf);
            Assert.Contains("Locked [Image]", GameRun.Do("tree ChampionshipItem_t01_c02"));

            GameRun.Do("call ChampionshipItem_t01_c01 ChampionButton.SelectButton");
            // Selecting c01 opens the overlay with that championship's name and 10k prize.
            string overlay = GameRun.Do("tree ChampionshipSelection/overlay");
            Assert.Contains("champSelName [Text] \"Rookie Cup\"", overlay);
            Assert.Contains("champSelPrize [Text] \"10k\"", overlay);

            // The tutorial sends the first championship's first race straight to qualifying.
            GameRun.Do("call ChampionshipSelection ChampionshipSelection.OnClickChampionBtn");
            GameRun.Do("wait 6");
            // On this first launch confirming loads the Qualify scene rather than the Dashboard,
            // with the team entered in t01_c01 and the turn controller already on FourthTurn.
            Assert.Equal("Qualify", SceneManager.GetActiveScene().name);
            Assert.Equal("t01_c01", UserState.Instance.CurrentUser.Team.ChampionshipId);
            Assert.IsType<FourthTurn>(TurnController.Instance.currTurn);
        }

        [Fact]
        public void ANewCareerOverASavedTeamWaitsForTheTutorialThenAsksAndResets()
        {
            // Sets up a saved team still in its tutorial: team created, championship chosen, then
            // quit and restart on the same folder.
            GameRun.Boot();
            CreateTeam("Falcon Works");
            GameRun.Do("call GenericMessageModal GenericMessageModal.OkClick");
            GameRun.Do("wait 1");
            ChooseFirstChampionship();
            GameRun.Do("quit");
            GameRun.Restart();

            // While the tutorial is active, New career only shows a blocking message and the team
            // survives.
            GameRun.Do("call StartAppMenu StartAppMenu.NewCarrerBtn");
            Assert.Contains("\"Complete the tutorial before starting a new career.\"", GameRun.Do("tree GenericMessageModal"));
            GameRun.Do("call GenericMessageModal GenericMessageModal.OkClick");
            GameRun.Do("wait 1");
            Assert.Equal("Falcon Works", UserState.Instance.CurrentUser.Team.Name);

            // Once the tutorial is over, a new career asks first; cancelling keeps the team.
            UserState.Instance.CurrentUser.TutorialActive = false;
            GameRun.Do("call StartAppMenu StartAppMenu.NewCarrerBtn");
            Assert.Contains("\"Start a new career? Your current progress will be lost.\"", GameRun.Do("tree GenericMessageModal"));
            GameRun.Do("call GenericMessageModal GenericMessageModal.CancelClick");
            GameRun.Do("wait 1");
            Assert.Equal(GameScreens.StartAppMenu, ScreenManager.Instance.CurrentScreenType);
            Assert.Equal("Falcon Works", UserState.Instance.CurrentUser.Team.Name);

            // Confirming this time wipes the career: MyTeam opens with no team and the turn
            // counter back at 1.
            GameRun.Do("call StartAppMenu StartAppMenu.NewCarrerBtn");
            GameRun.Do("call GenericMessageModal GenericMessageModal.OkClick");
            GameRun.Do("wait 2");
            Assert.Equal(GameScreens.MyTeam, ScreenManager.Instance.CurrentScreenType);
            Assert.False(UserState.Instance.CurrentUser.HasTeam());
            Assert.Equal(1, TurnController.Instance.currTurn.numTurn);
        }
    }
}
