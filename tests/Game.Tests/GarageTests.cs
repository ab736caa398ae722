using System.Linq;
using DradeVio.Teams;
using DRAVINOR.MarketEngineers;
using MellaNo;
using PrineFen.Garage;
using PrineFen.TeamMembers;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class GarageTests
    {
        // A new career on the Dashboard (CareerTests' script), then the Garage as its tile opens it: the
        // tile is locked by the tutorial until the first race, so through its inspector-wired GoTo.
        static void ToGarage()
        {
            CareerTests.ToDashboard();
            GameRun.Do("call Dashboard Dashboard.GoTo Garage");
            GameRun.Do("wait 2");
        }

        // Tapped through the row itself (its BuyClick): two engineers of the market may share a name.
        static EngineerMarketRenderer OnMarket(EngineerRole role)
        {
            return Object.FindObjectsOfType<EngineerMarketRenderer>().First(r => r.Data.Role == role);
        }

        [Fact]
        public void AnEngineerIsHiredAndAComponentDevelopedSkippedAndInstalled()
        {
            ToGarage();
            GameRun.Do("call menuBar GarageMenuBar.EngineerClick");
            Assert.Contains("\"No engineers are available at the moment. Try again later.\"", GameRun.Do("tree GenericMessageModal"));
            GameRun.Do("call GenericMessageModal GenericMessageModal.OkClick");
            GameRun.Do("wait 1");

            // The engineers' market opens on a later season's second turn; the debug panel makes one now.
            GameRun.Do("options GenerateEngineersMarket");
            GameRun.Do("call menuBar GarageMenuBar.EngineerClick");
            GameRun.Do("wait 2");
            Assert.Equal(GameScreens.MarketEngineers, ScreenManager.Instance.CurrentScreenType);
            var lead = OnMarket(EngineerRole.Lead);
            var engineer = lead.Data;
            lead.BuyClick();
            GameRun.Do("wait 2");
            var user = UserState.Instance.CurrentUser;
            var team = user.Team;
            Assert.Equal(GameScreens.Garage, ScreenManager.Instance.CurrentScreenType);
            Assert.Same(engineer, team.Engineer);
            Assert.Equal((45000, 50), (team.SoftCurrency, user.HardCurrency));
            var before = TeamsController.Instance.GetUpgradedCar(team).maxSpeed.currValue;

            // Engine, level 0 to 1 in tier 1: 2000 SC and one turn, skipped for 2 HC, then installed.
            GameRun.Do("call Engine GarageComponentRenderer.ItemClick");
            GameRun.Do("call GarageInfoComponentOverlay GarageInfoComponentOverlay.UpgradeClick");
            var engine = team.Garage.GetComponent(ComponentType.Engine);
            Assert.Equal((ComponentStatus.InDevelopment, 43000), (engine.Status, team.SoftCurrency));
            Assert.Contains("skipCost [Text] \"2\"", GameRun.Do("tree GarageInfoComponentOverlay/skipSection"));
            GameRun.Do("call GarageInfoComponentOverlay GarageInfoComponentOverlay.SkipClick");
            Assert.Equal((ComponentStatus.Developed, 48), (engine.Status, user.HardCurrency));
            GameRun.Do("call GarageInfoComponentOverlay GarageInfoComponentOverlay.InstallClick");
            GameRun.Do("wait 3");

            Assert.Equal((ComponentStatus.Installed, 1), (engine.Status, engine.Level));
            var car = TeamsController.Instance.GetUpgradedCar(team);
            Assert.Equal(before + (car.maxSpeed.maxValue - car.maxSpeed.baseValue) * 0.05f, car.maxSpeed.currValue, 3);
            Assert.Contains("level [Text] \"1\"", GameRun.Do("tree menuBar/renderersContainer/Engine"));
            Assert.Contains("graphValue [Text] \"2\"", GameRun.Do("tree garageGraph"));
        }
        [Fact]
        public void EachEngineerSkillRangeDrawsFromItsOwnConfiguredRange()
        {
            GameRun.Boot();
            var toolbox = TeamMemberToolbox.Instance;
            var ranges = new[] { (SkillRange.Range1, toolbox.EngineerSkillRange1), (SkillRange.Range2, toolbox.EngineerSkillRange2), (SkillRange.Range3, toolbox.EngineerSkillRange3) };
            foreach (var (range, bounds) in ranges)
                for (int i = 0; i < 20; i++)
                    Assert.InRange(toolbox.GenerateEngineer(EngineerRole.Lead, range, SkillType.Power).GetSkill(SkillType.Power).SkillLevel, bounds[0], bounds[1]);
            Assert.All(toolbox.GenerateEngineer(EngineerRole.Master).Skills, s => Assert.InRange(s.SkillLevel, toolbox.EngineerSkillRange3[0], toolbox.EngineerSkillRange3[1]));
        }

        [Fact]
        public void AMasterEngineerCostsGoldAndShortFundsOpenTheShopModalAndChangeNothing()
        {
            ToGarage();
            GameRun.Do("options GenerateEngineersMarket");
            GameRun.Do("call menuBar GarageMenuBar.EngineerClick");
            GameRun.Do("wait 2");
            // The market's tutorial tip, once.
            Assert.Contains("\"Hire an engineer to develop the special components of your car.\"", GameRun.Do("tree GenericMessageModal"));
            GameRun.Do("call GenericMessageModal GenericMessageModal.OkClick");
            GameRun.Do("wait 1");
            var user = UserState.Instance.CurrentUser;
            var team = user.Team;

            // A master costs 30 HC in tier 1; with 20 the modal offers the shop and he stays on the market.
            UserState.Instance.AddHardCurrency(-30);
            var master = OnMarket(EngineerRole.Master);
            master.BuyClick();
            Assert.Contains("message [Text] \"You do not have enough gold. Visit the shop?\"", GameRun.Do("tree GenericMessageModal"));
            GameRun.Do("call GenericMessageModal GenericMessageModal.CancelClick");
            GameRun.Do("wait 1");
            Assert.Null(team.Engineer);
            Assert.Equal((50000, 20), (team.SoftCurrency, user.HardCurrency));

            UserState.Instance.AddHardCurrency(10);
            var engineer = master.Data;
            master.BuyClick();
            GameRun.Do("wait 2");
            Assert.Same(engineer, team.Engineer);
            Assert.Equal((50000, 0), (team.SoftCurrency, user.HardCurrency));
            // A master unlocks every area's special component.
            Assert.DoesNotContain("not interactable", GameRun.Do("tree menuBar/renderersContainer/ECU"));

            // Too few credits for the upgrade (2000): the modal, and the engine stays as it was.
            UserState.Instance.AddSoftCurrency(-49000);
            GameRun.Do("call Engine GarageComponentRenderer.ItemClick");
            GameRun.Do("call GarageInfoComponentOverlay GarageInfoComponentOverlay.UpgradeClick");
            Assert.Contains("message [Text] \"You do not have enough credits. Visit the shop?\"", GameRun.Do("tree GenericMessageModal"));
            GameRun.Do("call GenericMessageModal GenericMessageModal.CancelClick");
            GameRun.Do("wait 1");
            var engine = team.Garage.GetComponent(ComponentType.Engine);
            Assert.Equal((ComponentStatus.Installed, 1000), (engine.Status, team.SoftCurrency));

            // No gold left for the skip (2): the modal, and the development keeps its turn.
            UserState.Instance.AddSoftCurrency(1000);
            GameRun.Do("call GarageInfoComponentOverlay GarageInfoComponentOverlay.UpgradeClick");
            GameRun.Do("call GarageInfoComponentOverlay GarageInfoComponentOverlay.SkipClick");
            Assert.Contains("message [Text] \"You do not have enough gold. Visit the shop?\"", GameRun.Do("tree GenericMessageModal"));
            Assert.Equal((ComponentStatus.InDevelopment, 1, 0), (engine.Status, engine.RemainingDevelopmentTime, user.HardCurrency));
        }
        [Fact]
        public void ADevelopmentTakesItsTurnsItsSkipCostFallsWithThemAndTheReadyActionLeadsToTheGarage()
        {
            ToGarage();
            var team = UserState.Instance.CurrentUser.Team;
            var engine = team.Garage.GetComponent(ComponentType.Engine);
            // Levels 1 and 2 take a turn each: a turn passes as a turn change passes it for the team.
            for (int level = 1; level <= 2; level++)
            {
                GameRun.Do("call Engine GarageComponentRenderer.ItemClick");
                GameRun.Do("call GarageInfoComponentOverlay GarageInfoComponentOverlay.UpgradeClick");
                TeamsController.Instance.TurnPassed(team);
                GameRun.Do("call GarageInfoComponentOverlay GarageInfoComponentOverlay.InstallClick");
                GameRun.Do("wait 3");
                Assert.Equal(level, engine.Level);
            }

            // Level 3 takes two turns: the skip costs 2 gold a turn left.
            GameRun.Do("call Engine GarageComponentRenderer.ItemClick");
            GameRun.Do("call GarageInfoComponentOverlay GarageInfoComponentOverlay.UpgradeClick");
            Assert.Contains("skipCost [Text] \"4\"", GameRun.Do("tree GarageInfoComponentOverlay/skipSection"));
            GameRun.Do("call GarageInfoComponentOverlay GarageInfoComponentOverlay.CloseOverlay");
            GameRun.Do("wait 1");
            TeamsController.Instance.TurnPassed(team);
            GameRun.Do("call Engine GarageComponentRenderer.ItemClick");
            Assert.Contains("skipCost [Text] \"2\"", GameRun.Do("tree GarageInfoComponentOverlay/skipSection"));
            GameRun.Do("call GarageInfoComponentOverlay GarageInfoComponentOverlay.CloseOverlay");
            GameRun.Do("wait 1");
            TeamsController.Instance.TurnPassed(team);
            Assert.Equal(ComponentStatus.Developed, engine.Status);

            // The component becoming ready registers the ready action, which the Dashboard plays at the
            // next turn's check: its decision leads to the Garage to install.
            GameRun.Do("call Garage/backButton BackButton.OnBack");
            GameRun.Do("wait 2");
            TurnController.Instance.GetActionWithID("GarageComponentReadyAction").Play();
            Assert.Contains("dialogText [Text] \"A component upgrade is ready to install.\"", GameRun.Do("tree DecisionTimeWithPortrait"));
            GameRun.Do("call DecisionTimeWithPortrait DecisionTimeWithPortrait.OnClickOption \"DecisionTimeWithPortrait/options/buttonDecisionPrefab(Clone)\"");
            GameRun.Do("wait 2");
            Assert.Equal(GameScreens.Garage, ScreenManager.Instance.CurrentScreenType);
            GameRun.Do("call Engine GarageComponentRenderer.ItemClick");
            GameRun.Do("call GarageInfoComponentOverlay GarageInfoComponentOverlay.InstallClick");
            Assert.Equal((ComponentStatus.Installed, 3), (engine.Status, engine.Level));
        }
    }
}
