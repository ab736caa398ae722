/*
 * Exercises the SROptions debug panel through the options command, where a name with a value sets
 * an option and a bare name runs one, all on a single generated career. Each step reads its effect
 * straight from the game's singletons: UserState for user and team, ChampionshipController for
 * standings, MarketState and EngineersMarketController for the engineers market, and PlayerPrefs.
 */
using System.Linq;
using DradeVio.TeamMembersMarket;
using MellaNo;
using PrineFen.Teams;
using PrineFen.TeamMembers;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class DebugOptionsTests
    {
        [Fact]
        public void EachDebugOptionDoesWhatItsNameSays()
        {
            GameRun.Boot();
            // SubscribeTeamToLevel needs no New career flow: it creates a team named Generated
            // Team at the chosen tier and opens championship selection.
            GameRun.Do("options LevelSubscribe Tier2");
            GameRun.Do("options SubscribeTeamToLevel");
            GameRun.Do("wait 2");
            Assert.Equal(GameScreens.ChampionshipSelection, ScreenManager.Instance.CurrentScreenType);
            var user = UserState.Instance.CurrentUser;
            var team = user.Team;
            Assert.Equal(("Generated Team", ChampionshipLevel.Tier2, "t01_c01"), (team.Name, team.Tier, ChampionshipController.Instance.championShipID));

            // Rank points go to a championship's standings: the team enters one.
            GameRun.Do("call ChampionshipItem_t01_c01 ChampionButton.SelectButton");
            GameRun.Do("call ChampionshipSelection ChampionshipSelection.OnClickChampionBtn");
            GameRun.Do("wait 6");

            // From the starting 50000 credits and 50 gold, the two additions give 75000 and 65.
            GameRun.Do("options SoftCurrency 25000");
            GameRun.Do("options AddSoftCurrency");
            GameRun.Do("options HardCurrency 15");
            GameRun.Do("options AddHardCurrency");
            Assert.Equal((75000, 65), (team.SoftCurrency, user.HardCurrency));

            GameRun.Do("options RankPoints 18");
            GameRun.Do("options AddRankPoints");
            // The 18 points land on the first driver's row of the standings, found by driver id.
            Assert.Equal(18, ChampionshipController.Instance.GetRankDrivers().Single(r => r.driver.Id == team.FirstDriver.Id).points);
            GameRun.Do("options LastEssentialWin t01_c02");
            GameRun.Do("options SetLastEssential");
            Assert.Equal("t01_c02", user.LastEssentialChamp);

            GameRun.Do("options HistoryTier Tier1");
            // Each history option adds one to its stat in the history entry of the tier set by
            // HistoryTier.
            foreach (var option in new[] { "AddPodium", "AddTrophy", "AddPolePosition", "AddFastestLap" })
                GameRun.Do("options " + option);
            var history = team.History.Single(h => h.ChampionshipLevel == ChampionshipLevel.Tier1);
            Assert.Equal((1, 1, 1, 1), (history.Podiums, history.Trophies, history.PolePositions, history.FastestLaps));

            // Values read before are compared after, so the check does not depend on the generated
            // team's starting reputation or skill.
            int reputation = team.ReputationPoints, attack = team.FirstDriver.GetSkill(SkillType.Attack).TotalPoints;
            GameRun.Do("options NumReputationPoints 20");
            GameRun.Do("options AddReputationPoints");
            GameRun.Do("options Add2AttackPointsToFirstFriver");
            Assert.Equal((reputation + 20, attack + 2), (team.ReputationPoints, team.FirstDriver.GetSkill(SkillType.Attack).TotalPoints));
            GameRun.Do("options Tier Tier3");
            GameRun.Do("options UpdateTier");
            Assert.Equal(ChampionshipLevel.Tier3, team.Tier);

            GameRun.Do("options EngineerRole Master");
            GameRun.Do("options AddEngineer");
            Assert.Equal(EngineerRole.Master, team.Engineer.Role);
            GameRun.Do("options DeleteEngineer");
            Assert.Null(team.Engineer);
            GameRun.Do("options GenerateEngineersMarket");
            // Generating the market also selects it in the controller; Assert.Same checks it is
            // the very instance MarketState holds.
            Assert.Same(MarketState.Instance.EngineersMarket, EngineersMarketController.Instance.SelectedMarket);

            GameRun.Do("options DeleteFirstDriver");
            GameRun.Do("options DeleteSecondDriver");
            Assert.Null(team.FirstDriver);
            Assert.Null(team.SecondDriver);

            // A tip flag is set first so the clear option has something to remove.
            PlayerPrefs.SetInt("HasSeenTip_s1", 1);
            GameRun.Do("options ClearPleyerPref");
            Assert.Equal(0, PlayerPrefs.GetInt("HasSeenTip_s1", 0));
        }
    }
}
