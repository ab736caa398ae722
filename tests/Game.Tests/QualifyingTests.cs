/*
 * Drives a new career through the Qualify scene with GameRun's text commands, where "call" invokes
 * a method on a named object, "wait" lets time pass and "tree" returns an object's hierarchy as
 * text for the assertions to search. ToQualifyingOverview and ToQualifying are the shared entry
 * steps that RaceTests and RadioOrderTests reuse, and SendOut fills in one car's pit wall from
 * button indices. The tests then read RaceManagerialManager and the team's history to check the
 * grid order, the tunings chosen, pole counting and how the box buttons behave.
 */
using System.Linq;
using MellaNo;
using PrineFen.Garage;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class QualifyingTests
    {
        // A new career's first launch: from the championship straight to the Qualify scene, past the tutorial's note.
        internal static void ToQualifyingOverview()
        {
            GameRun.Boot();
            CareerTests.CreateTeam("Falcon Works");
            // Each OkClick closes the GenericMessageModal shown after the step before it, and a
            // second's wait follows before the next step.
            GameRun.Do("call GenericMessageModal GenericMessageModal.OkClick");
            GameRun.Do("wait 1");
            CareerTests.ChooseFirstChampionship();
            GameRun.Do("call GenericMessageModal GenericMessageModal.OkClick");
            GameRun.Do("wait 1");
        }

        internal static void ToQualifying()
        {
            ToQualifyingOverview();
            // GoToQual enters the session from the overview; the 3-second wait gives the control
            // panel time to appear before any ControlPanelQualify call.
            GameRun.Do("call QualifyingOverview QualifyingOverview.GoToQual");
            GameRun.Do("wait 3");
        }

        // The pit wall for the selected car: power, aero and tyre buttons by index, two laps, then out.
        static void SendOut(string pitstop, int power, int aero, int tyre)
        {
            GameRun.Do("call ControlPanelQualify ControlPanelQualify." + pitstop);
            GameRun.Do("wait 1");
            // Indices pick buttons by name suffix: SendOut("OnPitstopD1", 2, 1, 1) presses
            // _powersTuning_2, _aeroTuning_1 and _tyresSelect_1, which the first test reads back
            // as TOP_SPEED, LOW_DRAG and Medium.
            GameRun.Do("call PitWallQual/_powersTuning_" + power + " CarTuningButton.OnClick");
            GameRun.Do("call PitWallQual/_aeroTuning_" + aero + " CarTuningButton.OnClick");
            GameRun.Do("call PitWallQual/_tyresSelect_" + tyre + " TyreSelectionButton.OnClick");
            GameRun.Do("call PitWallQual/_lapsItems_1 LapItemButton.OnClick");
            GameRun.Do("call PitWallQual PitWallQual.Confirm");
            GameRun.Do("wait 1");
        }

        [Fact]
        public void BothCarsRunTheirLapsAndTheGridLeadsToTheRace()
        {
            ToQualifying();
            Assert.Contains("Text [Text] \"Box\"", GameRun.Do("tree ControlPanelQualify/DriversControls/Pit1"));
            SendOut("OnPitstopD1", 2, 1, 1);
            // OnSwitchDriver selects car 2, so the second SendOut configures it through
            // OnPitstopD2.
            GameRun.Do("call ControlPanelQualify ControlPanelQualify.OnSwitchDriver");
            SendOut("OnPitstopD2", 0, 2, 0);
            GameRun.Do("call ControlPanelQualify ControlPanelQualify.OnX3Btn");
            GameRun.WaitForScreen(GameScreens.QualifyingResult);

            var manager = RaceManagerialManager.Instance;
            Assert.Equal(RaceState.ENDED, manager.CurrentState);
            Assert.True(manager.PlayerCar1.BestTimeLap > 0 && manager.PlayerCar2.BestTimeLap > 0);
            var grid = manager.QualResult;
            // Untimed cars, with a bestTimeQual of zero or less, are filtered out; the remaining
            // times must already be in ascending order, so the grid is sorted by best lap.
            var timed = grid.Where(c => c.bestTimeQual > 0).Select(c => c.bestTimeQual).ToList();
            Assert.Equal(timed.OrderBy(t => t), timed);
            var car1 = grid.Single(c => c.isPlayerCar && c.numCar == 1);
            Assert.Equal((CarTuningType.TOP_SPEED, CarTuningType.LOW_DRAG, CompoundType.Medium), (car1.powerTuning, car1.aeroTuning, car1.tyre.compound));
            string result = GameRun.Do("tree QualifyingResult/_rankList");
            Assert.StartsWith("_rankList", result);
            Assert.Contains("_pos [Text] \"1\"", result);

            GameRun.Do("call QualifyingResult QualifyingResult.CheckSponsorObjective");
            GameRun.Do("wait 8");
            Assert.Equal("Race", SceneManager.GetActiveScene().name);
            string d1 = GameRun.Do("tree RaceOverview/driver1Info");
            Assert.Contains("powerDistributionValue [Text] \"Top speed\"", d1);
            // The label is the 1-based grid index plus "°": car 1 at index 4 of QualResult is
            // expected as "5°".
            Assert.Contains("positionLabel [Text] \"" + (grid.IndexOf(car1) + 1) + "°\"", d1);
        }

        [Fact]
        public void APlayerCarOnPoleCountsATeamPolePosition()
        {
            ToQualifying();
            SendOut("OnPitstopD1", 0, 0, 0);
            GameRun.Do("call ControlPanelQualify ControlPanelQualify.OnX3Btn");
            GameRun.WaitForScreen(GameScreens.QualifyingResult);
            var manager = RaceManagerialManager.Instance;
            var team = UserState.Instance.CurrentUser.Team;
            var pole = manager.QualResult.Single(c => c.pos == 1);
            var car1 = manager.QualResult.Single(c => c.car == manager.PlayerCar1.GarageCar);
            (pole.pos, car1.pos) = (car1.pos, 1);
            // Read before confirming, so the rise checked below comes only from
            // CheckSponsorObjective on this result.
            int poles = team.GetHistoryElement(team.Tier).PolePositions;

            GameRun.Do("call QualifyingResult QualifyingResult.CheckSponsorObjective");
            Assert.Equal(poles + 1, team.GetHistoryElement(team.Tier).PolePositions);
        }

        [Fact]
        public void CancelKeepsTheCarInTheBoxAndThePitButtonCallsARunningCarIn()
        {
            ToQualifying();
            GameRun.Do("call ControlPanelQualify ControlPanelQualify.OnPitstopD1");
            GameRun.Do("wait 1");
            Assert.Equal(RaceState.PAUSED, RaceManagerialManager.Instance.CurrentState);
            GameRun.Do("call PitWallQual/_powersTuning_2 CarTuningButton.OnClick");
            // Cancel leaves the session running and the car in its box, and the _powersTuning_2
            // tap is not applied: power tuning stays NEUTRAL.
            GameRun.Do("call PitWallQual PitWallQual.Cancel");
            GameRun.Do("wait 2");
            var car1 = RaceManagerialManager.Instance.PlayerCar1;
            Assert.Equal(RaceState.STARTED, RaceManagerialManager.Instance.CurrentState);
            Assert.True(car1._isOnBox);
            Assert.Equal(CarTuningType.NEUTRAL, car1.PowerTuning.Type);

            SendOut("OnPitstopD1", 0, 0, 0);
            GameRun.Do("call ControlPanelQualify ControlPanelQualify.OnX3Btn");
            // Six seconds after OnX3Btn car 1 has left the box; the pit button then calls it in,
            // and its Pit1 control is gone.
            GameRun.Do("wait 6");
            Assert.False(car1._isOnBox);
            GameRun.Do("call ControlPanelQualify ControlPanelQualify.OnPitstopD1");
            Assert.True(car1.isGoingBox);
            Assert.DoesNotContain("Pit1", GameRun.Do("tree ControlPanelQualify/DriversControls"));
        }
    }
}
