/*
 * Drives a career through the end of a season and into the next by sending text commands to the
 * running game with GameRun.Do, then checking screens against the text dumps that "tree" returns.
 * Between commands the tests read and set state on the shared singletons ChampionshipController,
 * TurnController and UserState, so a value read from them must be taken before the command that
 * changes it. Quit followed by GameRun.Restart reloads the game, and Continue resumes the stored
 * career. The other tests cover the calendar and standings, the end-of-season title record and
 * buying the next tier.
 */
using DradeVio.Teams;
using MellaNo;
using PrineFen.Teams;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SeasonEndTests
    {
        [Fact]
        public void TheLastRaceLeadsToTheFinalTablesTheTitleAndANewSeasonInTheNextChampionship()
        {
            CareerTests.ToDashboard();
            // Points enough for both titles, whatever the last race gives.
            GameRun.Do("options RankPoints 50");
            GameRun.Do("options AddRankPoints");
            // The turn before the last race, the season's first three races skipped.
            var champ = ChampionshipController.Instance;
            // SkipToTurn leaves the career one turn before its end. The loop then moves numRaces −
            // 1 tracks, because it starts at 1 and stops below numRaces. With four races that is
            // three moves, which leaves the fourth track next, as the qualifying screen's "Race 4"
            // confirms.
            TurnController.Instance.SkipToTurn(champ.totalNumTurns - 1);
            for (int race = 1; race < champ.numRaces; race++)
                champ.ToNextTrack();
            // Quitting and restarting sends the skipped turns and tracks through a reload:
            // Continue resumes that career, and the turn button must then offer the race.
            GameRun.Do("quit");
            GameRun.Restart();
            GameRun.Do("call StartAppMenu StartAppMenu.ContinueBtn");
            GameRun.Do("wait 6");

            // The last race, run: qualifying, the race, its results and rewards.
            Assert.Contains("\"Go to race\"", GameRun.Do("tree Dashboard/turnButton"));
            GameRun.Do("call Dashboard Dashboard.PlayNextTurn true");
            GameRun.Do("wait 10");
            Assert.Contains("round [Text] \"Race 4\"", GameRun.Do("tree QualifyingOverview"));
            RaceTests.QualifyToRace();
            RaceTests.StartRaceAtX3();
            GameRun.WaitForScreen(GameScreens.RaceResult);
            Assert.Equal(GameScreens.RaceResult, ScreenManager.Instance.CurrentScreenType);
            // Expected drivers-table total: the 50 rank points granted above plus what the
            // player's first car earns for its finishing position, read while the result screen is
            // still up.
            int points = 50 + champ.GetRacePoints(RaceManagerialManager.Instance.PlayerCar1.Position);
            RaceTests.ConfirmResult();
            RaceTests.CollectRewards();
            // Back on the Dashboard the season is over (past the tutorial's note on the first race run).
            GameRun.Do("call GenericMessageModal GenericMessageModal.OkClick");
            GameRun.Do("wait 1");
            Assert.Contains("\"End season\"", GameRun.Do("tree Dashboard/turnButton"));
            GameRun.Do("call Dashboard Dashboard.PlayNextTurn true");
            GameRun.Do("wait 10");

            string drivers = GameRun.Do("tree DriversChampionshipResult");
            Assert.Contains("_championshipName [Text] \"Rookie Cup\"", drivers);
            Assert.Contains("_pos [Text] \"1\"", drivers);
            // Carriage returns are stripped so the "\n" in the expected text matches either line
            // ending. The team line and the points line must be adjacent, which ties those points
            // to that row.
            Assert.Contains("_team [Text] \"Falcon Works\"\n      _points [Text] \"" + points + "\"", drivers.Replace("\r", ""));
            // Each table is left through its CheckSponsorObjective call, and the constructors
            // table must show the team first before the prize screen appears.
            GameRun.Do("call DriversChampionshipResult DriversChampionshipResult.CheckSponsorObjective");
            GameRun.Do("wait 3");
            Assert.Contains("Falcon Works [ConstructorsChampionshipResultRenderer]\n      _pos [Text] \"1\"",
                GameRun.Do("tree ConstructorsChampionshipResult").Replace("\r", ""));
            GameRun.Do("call ConstructorsChampionshipResult ConstructorsChampionshipResult.CheckSponsorObjective");
            GameRun.Do("wait 3");
            Assert.Contains("\"Constructors champions\"", GameRun.Do("tree ConstructorsChampionshipPrize"));
            // The title's prize is paid through the rewards overlay, then on to the championships.
            var team = UserState.Instance.CurrentUser.Team;
            // The expected balance is taken before the prize is confirmed: current credits plus
            // the first-place reward. It is compared once the overlay's rewards are collected.
            int money = team.SoftCurrency + champ.GetChampionshipReward(team, 1);
            GameRun.Do("call ConstructorsChampionshipPrize ConstructorsChampionshipPrize.OnConfirm");
            GameRun.Do("wait 2");
            Assert.Contains("title [Text] \"Championship prize\"", GameRun.Do("tree RewardsOverlay/softCurrencyReward"));
            RaceTests.CollectRewards();
            Assert.Equal(money, team.SoftCurrency);

            // The title unlocks the tier's next championship. Selecting and confirming it opens a
            // fresh season there, with the header at Jan and the turn button at "Start season".
            Assert.DoesNotContain("Locked", GameRun.Do("tree ChampionshipItem_t01_c02"));
            GameRun.Do("call ChampionshipItem_t01_c02 ChampionButton.SelectButton");
            GameRun.Do("call ChampionshipSelection ChampionshipSelection.OnClickChampionBtn");
            GameRun.Do("wait 6");
            string header = GameRun.Do("tree Dashboard/header");
            Assert.Contains("_title [Text] \"Regional Trophy\"", header);
            Assert.Contains("_season [Text] \"Jan\"", header);
            Assert.Contains("\"Start season\"", GameRun.Do("tree Dashboard/turnButton"));
            Assert.Equal(1, UserState.Instance.CurrentUser.Team.GetHistoryElement(ChampionshipLevel.Tier1).Trophies);
        }

        [Fact]
        public void TheCalendarListsTheRacesWithTheirDetailAndTheStandingsListTeamsAndDrivers()
        {
            CareerTests.ToDashboard();
            GameRun.Do("call Dashboard Dashboard.GoTo SeasonView");
            GameRun.Do("wait 2");
            string races = GameRun.Do("tree SeasonView/racesList");
            Assert.Contains("\"Round 1 - June - Riverside Park\"", races);
            Assert.Contains("\"Round 4 - December - Riverside Park\"", races);
            // Index [1] is the second race clone, so the detail shows round 2 and not the list's
            // first entry.
            GameRun.Do("click \"SeasonView/racesList/SeasonRace(Clone)[1]\"");
            GameRun.Do("wait 1");
            string detail = GameRun.Do("tree DetailCircuit");
            Assert.Contains("round [Text] \"Round 2 - August\"", detail);
            Assert.Contains("circuitName [Text] \"Lakeview Ring\"", detail);
            GameRun.Do("call DetailCircuit DetailCircuit.CloseOverlay");
            GameRun.Do("call SeasonView SeasonView.Back");
            GameRun.Do("wait 2");

            var team = UserState.Instance.CurrentUser.Team;
            // Thirty points for the first driver show up in both tables: the team leads the
            // constructors list with the same 30, and that driver leads the drivers list.
            ChampionshipController.Instance.AddPointsToDriver(team, team.FirstDriver, 30, 1);
            GameRun.Do("call Dashboard Dashboard.GoTo RanksChampionship");
            GameRun.Do("wait 2");
            string driver = team.FirstDriver.GetFullName();
            string ranks = GameRun.Do("tree RanksChampionship").Replace("\r", "");
            // The expected text ties the list, its first renderer, the position and the values
            // together through the dump's indentation, so only the first row of each list can
            // match.
            Assert.Contains("_constructorsList\n    ConstructorsChampionshipResultRenderer(Clone) [ConstructorsChampionshipResultRenderer]\n      _pos [Text] \"1\"\n      _team [Text] \"Falcon Works\"\n      _points [Text] \"30\"", ranks);
            Assert.Contains("_driversList\n    DriversChampionshipResultRenderer(Clone) [DriversChampionshipResultRenderer]\n      _pos [Text] \"1\"\n      _driver [Text] \"" + driver + "\"", ranks);
        }

        [Fact]
        public void OnlyATitleWonRecordsTheChampionshipAndUnlocksTheNextOne()
        {
            CareerTests.ToDashboard();
            var champ = ChampionshipController.Instance;
            var user = UserState.Instance.CurrentUser;
            // Second place: an opponent's driver has more points.
            var rival = champ.rankConstructors.Find(t => t.team.Id != user.Team.Id).team;
            champ.AddPointsToDriver(rival, rival.FirstDriver, 25, 1);
            // The end-season turn is played directly through its instance, without going through
            // the Dashboard.
            Turn.GetInstance<EndSeasonTurn>(0).Play();
            Assert.False(user.HasWinChampionship("t01_c01"));
            Assert.NotEqual("t01_c01", user.LastEssentialChamp);

            // Adding 50 puts the user ahead of the rival's 25, so playing the same turn again
            // records the title.
            champ.AddPointsToDriver(user.Team, user.Team.FirstDriver, 50, 1);
            Turn.GetInstance<EndSeasonTurn>(0).Play();
            Assert.True(user.HasWinChampionship("t01_c01"));
            // A win sets both the user's last essential championship and the controller's last won
            // id.
            Assert.Equal(("t01_c01", "t01_c01"), (user.LastEssentialChamp, champ.LastChampionshipIdWin));
        }

        [Fact]
        public void TheNextTierOpensAfterTheTiersLastTitleAndCostsItsSoftCurrency()
        {
            CareerTests.ToDashboard();
            // The tier's last essential championship won.
            UserState.Instance.CurrentUser.setLastEssentialChamp("t01_c02");
            GameRun.Do("call Dashboard Dashboard.GoTo ChampionshipSelection");
            GameRun.Do("wait 4");
            Assert.Contains("_cost [Text] \"50k\"", GameRun.Do("tree NextTierPanelUI(Clone)"));
            var team = UserState.Instance.CurrentUser.Team;

            // Short of money: the shop is offered and nothing changes.
            UserState.Instance.AddSoftCurrency(-20000);
            GameRun.Do("click NextTierPanelUI(Clone)/_buyButton");
            GameRun.Do("wait 1");
            Assert.Contains("\"You do not have enough credits. Visit the shop?\"", GameRun.Do("tree GenericMessageModal"));
            GameRun.Do("call GenericMessageModal GenericMessageModal.CancelClick");
            GameRun.Do("wait 1");
            Assert.Equal((ChampionshipLevel.Tier1, 30000), (team.Tier, team.SoftCurrency));

            // Adding 40000 makes 70000. Buying pays 50000, which leaves the 20000 checked below,
            // and moves the team to Tier2 and its first championship.
            UserState.Instance.AddSoftCurrency(40000);
            GameRun.Do("click NextTierPanelUI(Clone)/_buyButton");
            GameRun.Do("wait 3");
            Assert.Contains("ChampionshipNewCarOverlay", GameRun.Do("tree ScreenManager/_overlayCanvas"));
            Assert.Equal((ChampionshipLevel.Tier2, 20000, "t02_c01"), (team.Tier, team.SoftCurrency, team.ChampionshipId));
            Assert.DoesNotContain("Locked", GameRun.Do("tree ChampionshipItem_t02_c01"));
        }
    }
}
