/*
 * Plays the first launch's race end to end and checks what it pays. The helpers chain qualifying,
 * the Race scene's overview, the race, the result and podium screens and the rewards overlay back
 * to the Dashboard; QualifyToRace, StartRaceAtX3, ConfirmResult and CollectRewards are internal so
 * other test classes can reuse them. The first test drives a pit stop and a puncture decision
 * while the race runs, then compares the result screen, rewards, currencies and constructors'
 * standings with what RaceManagerialManager and ChampionshipController report. The second replays
 * races until a podium wins a radio order and checks its reward card.
 */
using System.Linq;
using DradeVio.EventSystem;
using MellaNo;
using PrineFen.Garage;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class RaceTests
    {
        // The first launch's qualifying up to the Race scene's overview.
        static void ToRace()
        {
            QualifyingTests.ToQualifyingOverview();
            QualifyToRace();
        }

        // From the Qualify scene's overview: both cars out for a lap, up to the Race scene's overview.
        internal static void QualifyToRace()
        {
            GameRun.Do("call QualifyingOverview QualifyingOverview.GoToQual");
            GameRun.Do("wait 3");
            // Both cars are sent out in turn; before car 2's pit wall, OnSwitchDriver selects it
            // so OnPitstopD2 acts on that car.
            foreach (var pit in new[] { "OnPitstopD1", "OnPitstopD2" })
            {
                if (pit == "OnPitstopD2") GameRun.Do("call ControlPanelQualify ControlPanelQualify.OnSwitchDriver");
                GameRun.Do("call ControlPanelQualify ControlPanelQualify." + pit);
                GameRun.Do("wait 1");
                // Only the lap choice is set; tuning and tyres stay as the pit wall opens them.
                GameRun.Do("call PitWallQual/_lapsItems_0 LapItemButton.OnClick");
                GameRun.Do("call PitWallQual PitWallQual.Confirm");
                GameRun.Do("wait 1");
            }
            GameRun.Do("call ControlPanelQualify ControlPanelQualify.OnX3Btn");
            GameRun.WaitForScreen(GameScreens.QualifyingResult);
            // Confirming the result leads to the Race scene; the 8-second wait covers the scene
            // change.
            GameRun.Do("call QualifyingResult QualifyingResult.CheckSponsorObjective");
            GameRun.Do("wait 8");
        }

        internal static void StartRaceAtX3()
        {
            GameRun.Do("call RaceOverview RaceOverview.GoToRaceClick");
            GameRun.Do("wait 3");
            // After the 3-second wait for the race's control panel, OnX3Btn is pressed; callers
            // then wait on the race themselves.
            GameRun.Do("call ControlPanelRace ControlPanelRace.OnX3Btn");
        }

        // The results confirmed, and the podium when it opens: gives the screen that followed the results.
        internal static GameScreens ConfirmResult()
        {
            GameRun.Do("call RaceResult RaceResult.CheckSponsorObjective");
            GameRun.Do("wait 2");
            // The screen is read after the confirm's 2-second wait and before the podium is
            // confirmed, so a caller gets RacePodium, not the screen after it, whenever a podium
            // was shown.
            var next = ScreenManager.Instance.CurrentScreenType;
            if (next == GameScreens.RacePodium)
                GameRun.Do("call RacePodium RacePodium.OnConfirm");
            GameRun.Do("wait 2");
            return next;
        }

        // Each reward in turn, back to the Dashboard.
        internal static void CollectRewards()
        {
            // At most 8 taps, and fewer as soon as no RewardsOverlay is found, so the loop ends
            // even if the overlay never closes; the final 6-second wait covers the move to the
            // Dashboard.
            for (int i = 0; i < 8 && Object.FindObjectOfType<RewardsOverlay>() != null; i++)
            {
                GameRun.Do("call RewardsOverlay RewardsOverlay.NextRewardClick");
                GameRun.Do("wait 3");
            }
            GameRun.Do("wait 6");
        }

        [Fact]
        public void ARaceWithAPitStopAndADecisionPaysTheRewardsAndMovesTheStandings()
        {
            ToRace();
            Assert.Equal("Race", SceneManager.GetActiveScene().name);
            var user = UserState.Instance.CurrentUser;
            // Captured before the race so the rewards can be checked as differences at the end.
            int sc = user.Team.SoftCurrency, hc = user.HardCurrency;
            StartRaceAtX3();
            var manager = RaceManagerialManager.Instance;
            Assert.Equal(RaceState.STARTED, manager.CurrentState);
            GameRun.Do("wait 12");

            // The pit wall: pit in on hard tyres, pushing.
            GameRun.Do("call ControlPanelRace ControlPanelRace.OnPitstopD1");
            GameRun.Do("wait 1");
            Assert.Equal(RaceState.PAUSED, manager.CurrentState);
            // Tyre index 2 and behavior index 1 are what the asserts below read back as Hard and
            // PUSH.
            GameRun.Do("call PitWallRace/_pitInBtn PitWallRaceTabBtn.OnClick");
            GameRun.Do("call PitWallRace/_tyresSelect_2 TyreSelectionButton.OnClick");
            GameRun.Do("call PitWallRace/_behaviors_1 DriverBehaviorButton.OnClick");
            GameRun.Do("call PitWallRace PitWallRace.Confirm");
            var car1 = manager.PlayerCar1;
            Assert.True(car1.isGoingBox);
            Assert.Equal(DriverBehaviorType.PUSH, car1.DriverBehavior.Type);

            // A puncture on car 2, as the game's own EventSystemTester starts one: the decision modal pauses the race.
            // It strikes at a random point of the car's lap.
            new TyrePunctureEvent(manager.PlayerCar2.GetComponent<RaceEventSystem>(), 0).Invoke();
            // Up to 300 one-second waits for the decision modal to pause the race; the assertion
            // after the loop fails if it never does.
            for (int i = 0; i < 300 && manager.CurrentState != RaceState.PAUSED; i++)
                GameRun.Do("wait 1");
            Assert.Equal(RaceState.PAUSED, manager.CurrentState);
            string modal = GameRun.Do("tree DecisionTimeDriver");
            Assert.Contains("\"Stay Out\"", modal);
            // The option is addressed by path with index [1], the second decision button; after it
            // the race runs again.
            GameRun.Do("call DecisionTimeDriver DecisionTimeDriver.OnClickOption DecisionTimeDriver/options/buttonDecisionPrefab(Clone)[1]");
            GameRun.Do("wait 1");
            Assert.Equal(RaceState.STARTED, manager.CurrentState);

            // The rest of the race, its laps past the circuit's Start and pit-entry boxes, logs no exception.
            var log = new System.IO.StringWriter();
            var stderr = System.Console.Error;
            System.Console.SetError(log);
            try
            {
                GameRun.WaitForScreen(MellaNo.GameScreens.RaceResult);
            }
            finally
            {
                System.Console.SetError(stderr);
            }
            Assert.DoesNotContain("Exception", log.ToString());
            // One stop, and the hard tyres chosen on the pit wall are still fitted at the end.
            Assert.Equal(1, car1.PitNum);
            Assert.Equal(CompoundType.Hard, car1.SettedTyres.compound);
            Assert.Equal("RaceResult", ScreenManager.Instance.CurrentScreenType.ToString());
            var rank = manager.GetPartialRank();
            string rows = GameRun.Do("tree RaceResult/_rankList");
            Assert.Contains("_driver [Text] \"" + rank[0].Driver.GetFullName(true) + "\"", rows);
            // Worked example: player cars finishing 2nd and 7th give best 2 and points
            // GetRacePoints(2) + GetRacePoints(7), the total later expected in the constructors'
            // rank.
            int best = Mathf.Min(manager.PlayerCar1.Position, manager.PlayerCar2.Position);
            int points = ChampionshipController.Instance.GetRacePoints(manager.PlayerCar1.Position) + ChampionshipController.Instance.GetRacePoints(manager.PlayerCar2.Position);

            // A podium screen is expected exactly when a player car is in the top three or either
            // player car set the best lap.
            Assert.Equal(best <= 3 || manager.BestRaceLapCar == car1 || manager.BestRaceLapCar == manager.PlayerCar2,
                ConfirmResult() == GameScreens.RacePodium);
            Assert.Contains("title [Text] \"Race position\"", GameRun.Do("tree RewardsOverlay/softCurrencyReward"));
            // The first driver's card: his name, the skill trained and its new level, which the team's driver now has.
            for (int i = 0; i < 4 && !GameRun.Do("tree RewardsOverlay/driverReward/title").Contains(car1.Driver.GetFullName()); i++)
            {
                GameRun.Do("call RewardsOverlay RewardsOverlay.NextRewardClick");
                GameRun.Do("wait 3");
            }
            string card = GameRun.Do("tree RewardsOverlay/driverReward");
            Assert.Contains("title [Text] \"" + car1.Driver.GetFullName() + "\"", card);
            // Single finds the one skill of the first driver whose translated name is on the card,
            // and throws if none or several match.
            var skill = user.Team.FirstDriver.Skills.Single(s => card.Contains("skillName [Text] \"" + Translate.l("SkillType." + s.Type) + "\""));
            Assert.Contains("_newLevelTxt [Text] \"" + skill.SkillLevel + "\"", card);
            CollectRewards();
            Assert.Equal("Dashboard", SceneManager.GetActiveScene().name);
            Assert.True(user.Team.SoftCurrency > sc);
            // Hard currency grows only for a top-three finish, by GetRaceHCReward of the better
            // position.
            Assert.Equal(hc + (best <= 3 ? ChampionshipController.Instance.GetRaceHCReward(best) : 0), user.HardCurrency);
            Assert.Equal(1, user.Team.NumRaces);
            Assert.Equal(points, ChampionshipController.Instance.GetRankConstructors().Single(t => t.team.Id == user.Team.Id).points);
        }

        [Fact]
        public void ARadioOrderWonOnThePodiumShowsOnItsCard()
        {
            // A podium wins an order half the time: the first launch's race, the player's car put first
            // at the line, is run again until one is won.
            ARadioOrder won = null;
            // At most 20 attempts, each from a fresh boot through ToRace.
            for (int i = 0; i < 20 && won == null; i++)
            {
                ToRace();
                StartRaceAtX3();
                GameRun.WaitForScreen(GameScreens.RaceResult);
                var manager = RaceManagerialManager.Instance;
                // The list GetPartialRank returns is edited before ConfirmResult: car 1 is removed
                // and put back at index 0.
                manager.GetPartialRank().Remove(manager.PlayerCar1);
                manager.GetPartialRank().Insert(0, manager.PlayerCar1);
                var user = UserState.Instance.CurrentUser;
                // Quantities by Id before confirming; a won order is one that is new or whose
                // quantity changed.
                var owned = user.RadioOrders.ToDictionary(r => r.Id, r => r.Quantity);
                ConfirmResult();
                won = user.RadioOrders.FirstOrDefault(r => !owned.ContainsKey(r.Id) || owned[r.Id] != r.Quantity);
            }
            Assert.NotNull(won);
            // Up to three taps until the radio order card's bonus shows "+1".
            for (int i = 0; i < 3 && !GameRun.Do("tree RewardsOverlay/radioOrderReward/bonusValue").Contains("\"+1\""); i++)
            {
                GameRun.Do("call RewardsOverlay RewardsOverlay.NextRewardClick");
                GameRun.Do("wait 3");
            }
            Assert.Contains("_dfp [Text] \"" + won.DFP + "\"", GameRun.Do("tree RewardsOverlay/radioOrderReward"));
            // The RadioOrderG inside the card must hold the order found in the user's list.
            Assert.Equal(won.Id, Object.FindObjectOfType<DRAVINOR.RewardsOverlay.RadioOrderRewardElement>().GetComponentInChildren<RadioOrderG>().GetRO().Id);
        }
    }
}
