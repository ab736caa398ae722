using DradeVio.TeamMembersMarket;
using MellaNo;
using PrineFen.TeamMembers;
using PrineFen.TeamMembersMarket;
using Xunit;

namespace Game.Tests
{
    public class DriversTests
    {
        // A new career on the first championship, at the Dashboard (as CareerTests gets there).
        static void NewCareerAtTheDashboard()
        {
            GameRun.Boot();
            CareerTests.CreateTeam("Falcon Works");
            GameRun.Do("call GenericMessageModal GenericMessageModal.OkClick");
            GameRun.Do("wait 1");
            GameRun.Do("quit");
            GameRun.Restart();
            CareerTests.ChooseFirstChampionship();
        }

        // The market's row of its index-th driver, tapped: InfoDriver shows that driver.
        static IDriver OpenMarketDriver(int index)
        {
            GameRun.Do("call Dashboard Dashboard.GoTo Market");
            GameRun.Do("wait 3");
            IDriver driver = DriversMarketController.Instance.SelectedMarket.AvailableMembers[index];
            string row = "Market/renderersContainer/\"Driver " + driver.GetFullName() + "\"";
            Assert.Contains(driver.GetFullName(true), GameRun.Do("tree " + row));
            GameRun.Do("call " + row + " DriverMarketRenderer.ItemClick");
            GameRun.Do("wait 2");
            return driver;
        }

        static int Count(string tree, string name)
        {
            return tree.Split("[Text] \"" + name + "\"").Length - 1;
        }

        static UserState User { get { return UserState.Instance; } }

        [Fact]
        public void ADriverSignedFromTheMarketJoinsTheRosterAndASoldOneLeavesIt()
        {
            NewCareerAtTheDashboard();
            var team = User.CurrentUser.Team;
            IDriver driver = OpenMarketDriver(0);
            GameRun.Do("call InfoDriver InfoDriver.CompareDrivers");
            Assert.Contains("_driverName [Text] \"" + team.FirstDriver.GetFullName(true) + "\"", GameRun.Do("tree MarketCompareOverlay"));
            GameRun.Do("call MarketCompareOverlay MarketCompareOverlay.CloseOverlay");
            GameRun.Do("wait 1");

            // An offer above the salary the driver asks for, over 24 rounds: he weighs it for 10 rounds.
            GameRun.Do("call InfoDriver/info/price Price.OnChangeValue InfoDriver/info/price/plus");
            GameRun.Do("call InfoDriver/info/price Price.OnChangeMonth InfoDriver/info/price/months24");
            GameRun.Do("call InfoDriver InfoDriver.MakeOffer");
            Assert.Equal(ContractStatus.InEvaluation, driver.ContractStatus);
            Assert.Contains("roundsLeftValue [Text] \"10\"", GameRun.Do("tree InfoDriver/info/speedSection"));
            GameRun.Do("call InfoDriver InfoDriver.Back");
            GameRun.Do("wait 2");
            GameRun.Do("click Market/evaluatingToggle");
            GameRun.Do("call Market Market.RefreshList");
            GameRun.Do("wait 2");
            Assert.Single(ScreenManager.Instance.CurrentScreen.GetComponentsInChildren<DRAVINOR.Market.DriverMarketRenderer>());
            GameRun.Do("call Market Market.Back");
            GameRun.Do("wait 2");

            // The answer comes with the turns, after the month reports.
            for (int i = 0; i < 14 && !(ScreenManager.Instance.CurrentOverlay is ContractResponseOverlay); i++)
            {
                if (ScreenManager.Instance.CurrentOverlay is EndMonthReport)
                    GameRun.Do("call EndMonthReport EndMonthReport.CloseOverlay");
                else
                    GameRun.Do("call Dashboard Dashboard.PlayNextTurn true");
                GameRun.Do("wait 10");
            }
            string answer = GameRun.Do("tree ContractResponseOverlay");
            Assert.Contains("_contractResult [Text] \"Offer accepted\"", answer);
            Assert.Contains("_contractLength [Text] \"24 rounds\"", answer);
            int credits = team.SoftCurrency;
            GameRun.Do("call ContractResponseOverlay ContractResponseOverlay.OnOkClick");
            Assert.Contains("driverName [Text] \"" + driver.GetFullName(true) + "\"", GameRun.Do("tree MarketNewDriverOverlay"));
            GameRun.Do("call MarketNewDriverOverlay MarketNewDriverOverlay.Back");
            GameRun.Do("wait 2");
            Assert.Equal(credits - driver.BaseValue, team.SoftCurrency);
            Assert.Equal(ContractStatus.OwnedByUser, driver.ContractStatus);

            GameRun.Do("call Dashboard Dashboard.GoTo Drivers");
            GameRun.Do("wait 2");
            Assert.Contains("_driverName [Text] \"" + driver.GetFullName(true) + "\"", GameRun.Do("tree Drivers/reserveDrivers"));

            // The first driver is sold: the first reserve takes his seat.
            IDriver first = team.FirstDriver, reserve = team.ReserveDrivers[0];
            int seen = Count(GameRun.Do("tree Drivers"), first.GetFullName(true));
            GameRun.Do("call Drivers/mainDrivers/cellPrefab(Clone) DriverCell.OnClick");
            GameRun.Do("call Drivers/mainDrivers/cellPrefab(Clone) DriverCell.InfoClick");
            GameRun.Do("wait 2");
            GameRun.Do("call InfoDriver InfoDriver.ShowSellDriverDialog");
            Assert.Contains("subMessageQnt [Text] \"2k\"", GameRun.Do("tree GenericMessageModal"));
            credits = team.SoftCurrency;
            GameRun.Do("call GenericMessageModal GenericMessageModal.OkClick");
            GameRun.Do("wait 2");
            Assert.Equal(GameScreens.Drivers, ScreenManager.Instance.CurrentScreenType);
            Assert.Equal(credits + first.FinancialValue, team.SoftCurrency);
            Assert.Same(reserve, team.FirstDriver);
            string roster = GameRun.Do("tree Drivers");
            Assert.Equal(seen - 1, Count(roster, first.GetFullName(true)));
            Assert.Contains("\"" + driver.GetFullName(true) + "\"", roster);
        }
    }
}
