/*
 * Plays the driver market and the roster from the Dashboard of a career made by
 * CareerTests.ToDashboard. OpenMarketDriver, MakeOfferFromMarket, OfferAndSpeedUp and SellDriver
 * are fixed click sequences on screen objects named in the commands, and PlayTurnsUntil advances
 * turns while clearing whatever news sits over the Dashboard. Each test then checks the driver's
 * ContractStatus, the team's seats, credits and gold, and the texts the screens print, following
 * an offer through its answer to the signing, a refusal to the driver leaving the market, and a
 * sale to the roster that remains.
 */
using System.Linq;
using DradeVio.TeamMembersMarket;
using MellaNo;
using PrineFen.TeamMembers;
using PrineFen.TeamMembersMarket;
using Xunit;

namespace Game.Tests
{
    public class DriversTests
    {
        // The market's row of its index-th driver, tapped: InfoDriver shows that driver.
        static IDriver OpenMarketDriver(int index)
        {
            GameRun.Do("call Dashboard Dashboard.GoTo Market");
            GameRun.Do("wait 3");
            // The driver is taken from the selected market's data; the row object is named with
            // the plain full name while its label uses GetFullName(true).
            IDriver driver = DriversMarketController.Instance.SelectedMarket.AvailableMembers[index];
            string row = "Market/renderersContainer/\"Driver " + driver.GetFullName() + "\"";
            Assert.Contains(driver.GetFullName(true), GameRun.Do("tree " + row));
            // Tapped through the row itself: two drivers of the market may share a name.
            UnityEngine.Object.FindObjectsOfType<DRAVINOR.Market.DriverMarketRenderer>().First(r => r.Data == driver).ItemClick();
            GameRun.Do("wait 2");
            return driver;
        }

        // Turns from the Dashboard until done, at most max steps: month reports closed, other news dismissed.
        static void PlayTurnsUntil(System.Func<bool> done, int max)
        {
            // The condition is checked before every step, so the loop returns at once if it
            // already holds and gives up after max steps if it never does; callers assert
            // afterwards.
            for (int i = 0; i < max && !done(); i++)
            {
                // One thing is handled per step, a decision modal first, then a month report,
                // otherwise a turn, and every step waits ten seconds.
                if (ScreenManager.Instance.CurrentModal is DecisionTimeWithPortrait)
                    GameRun.Do("call DecisionTimeWithPortrait DecisionTimeWithPortrait.DismissModal");
                else if (ScreenManager.Instance.CurrentOverlay is EndMonthReport)
                    GameRun.Do("call EndMonthReport EndMonthReport.CloseOverlay");
                else
                    GameRun.Do("call Dashboard Dashboard.PlayNextTurn true");
                GameRun.Do("wait 10");
            }
        }

        static int Count(string tree, string name)
        {
            // Splitting on the exact quoted label gives one piece more than there are matches: a
            // tree holding the name twice splits into three, so Count returns 2.
            return tree.Split("[Text] \"" + name + "\"").Length - 1;
        }

        static UserState User { get { return UserState.Instance; } }

        [Fact]
        public void TheMarketDebugOptionsAnswerAndCountersignTheSelectedOffer()
        {
            // SRDebugger's market options act on the driver selected in the Market screen.
            CareerTests.ToDashboard();
            // EvaluateOffer, asked before any round has passed, answers this offer with a
            // rejection.
            IDriver early = MakeOfferFromMarket(0);
            GameRun.Do("options EvaluateOffer");
            Assert.Equal(ContractStatus.RejectedContract, early.ContractStatus);

            IDriver driver = MakeOfferFromMarket(1);
            // Ten TurnPassed calls match the ten rounds a driver weighs an offer, after which it
            // is signed; ContersignContract then puts him among the reserve drivers.
            for (int i = 0; i < 10; i++)
                GameRun.Do("options TurnPassed");
            Assert.Equal(ContractStatus.SignedContract, driver.ContractStatus);
            GameRun.Do("options ContersignContract");
            Assert.Contains(driver, User.CurrentUser.Team.ReserveDrivers);
        }

        static IDriver MakeOfferFromMarket(int index)
        {
            IDriver driver = OpenMarketDriver(index);
            // plus raises the offer one step above the asked salary before MakeOffer; Back closes
            // InfoDriver.
            GameRun.Do("call InfoDriver/info/price Price.OnChangeValue InfoDriver/info/price/plus");
            GameRun.Do("call InfoDriver InfoDriver.MakeOffer");
            GameRun.Do("call InfoDriver InfoDriver.Back");
            GameRun.Do("wait 2");
            return driver;
        }

        [Fact]
        public void ADriverSignedFromTheMarketJoinsTheRosterAndASoldOneLeavesIt()
        {
            CareerTests.ToDashboard();
            var team = User.CurrentUser.Team;
            IDriver driver = OpenMarketDriver(0);
            GameRun.Do("call InfoDriver InfoDriver.CompareDrivers");
            // The compare overlay shows the team's first driver beside the market one.
            Assert.Contains("_driverName [Text] \"" + team.FirstDriver.GetFullName(true) + "\"", GameRun.Do("tree MarketCompareOverlay"));
            GameRun.Do("call MarketCompareOverlay MarketCompareOverlay.CloseOverlay");
            GameRun.Do("wait 1");

            // An offer above the salary the driver asks for, over 24 rounds: he weighs it for 10 rounds.
            GameRun.Do("call InfoDriver/info/price Price.OnChangeValue InfoDriver/info/price/plus");
            // months24 sets the length the answer later reports as 24 rounds.
            GameRun.Do("call InfoDriver/info/price Price.OnChangeMonth InfoDriver/info/price/months24");
            GameRun.Do("call InfoDriver InfoDriver.MakeOffer");
            Assert.Equal(ContractStatus.InEvaluation, driver.ContractStatus);
            Assert.Contains("roundsLeftValue [Text] \"10\"", GameRun.Do("tree InfoDriver/info/speedSection"));
            GameRun.Do("call InfoDriver InfoDriver.Back");
            GameRun.Do("wait 2");
            // With the evaluating filter on and the list refreshed, the market shows a single row:
            // the driver under evaluation.
            GameRun.Do("click Market/evaluatingToggle");
            GameRun.Do("call Market Market.RefreshList");
            GameRun.Do("wait 2");
            Assert.Single(ScreenManager.Instance.CurrentScreen.GetComponentsInChildren<DRAVINOR.Market.DriverMarketRenderer>());
            GameRun.Do("call Market Market.Back");
            GameRun.Do("wait 2");

            // The answer comes with the turns, after the month reports.
            PlayTurnsUntil(() => ScreenManager.Instance.CurrentOverlay is ContractResponseOverlay, 20);
            string answer = GameRun.Do("tree ContractResponseOverlay");
            Assert.Contains("_contractResult [Text] \"Offer accepted\"", answer);
            Assert.Contains("_contractLength [Text] \"24 rounds\"", answer);
            // Read just before OK, so the drop checked below is exactly the signing cost, the
            // driver's BaseValue.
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
            // The name can appear in more than one place of the Drivers tree, so the count before
            // the sale is the baseline.
            int seen = Count(GameRun.Do("tree Drivers"), first.GetFullName(true));
            // Without an index the first seat's cell is used; OnClick selects it and InfoClick
            // opens InfoDriver for it.
            GameRun.Do("call Drivers/mainDrivers/cellPrefab(Clone) DriverCell.OnClick");
            GameRun.Do("call Drivers/mainDrivers/cellPrefab(Clone) DriverCell.InfoClick");
            GameRun.Do("wait 2");
            GameRun.Do("call InfoDriver InfoDriver.ShowSellDriverDialog");
            // The sell dialog quotes 2k, and after OK the credits rise by the driver's
            // FinancialValue.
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

        // An offer, sped up by the agent: a phone call (hard currency per round left) or a dinner.
        static void OfferAndSpeedUp(string price, string agent)
        {
            // A null price keeps the asked salary; plus or minus moves the offer one step.
            if (price != null)
                GameRun.Do("call InfoDriver/info/price Price.OnChangeValue InfoDriver/info/price/" + price);
            GameRun.Do("call InfoDriver InfoDriver.MakeOffer");
            // Opens the speed-up overlay for the offer just made; agent names the overlay method
            // to call.
            GameRun.Do("call InfoDriver/info/speedSection InfoDriverSpeedSection.SpeedUpClick");
            GameRun.Do("wait 1");
            GameRun.Do("call MarketSpeedUpOverlay MarketSpeedUpOverlay." + agent);
            GameRun.Do("wait 1");
        }

        [Fact]
        public void AnOfferNeedsTheCreditsAndEachRejectionCountsUntilTheDriverLeavesTheMarket()
        {
            CareerTests.ToDashboard();
            // Taking 46000 from the starting 50000 leaves 4000 credits, too few for the offer, so
            // MakeOffer asks to visit the shop and the driver stays contractable.
            GameRun.Do("options SoftCurrency -46000");
            GameRun.Do("options AddSoftCurrency");
            IDriver driver = OpenMarketDriver(0);
            GameRun.Do("call InfoDriver InfoDriver.MakeOffer");
            Assert.Contains("message [Text] \"You do not have enough credits. Visit the shop?\"", GameRun.Do("tree GenericMessageModal"));
            GameRun.Do("call GenericMessageModal GenericMessageModal.OkClick");
            GameRun.Do("wait 2");
            Assert.True(ScreenManager.Instance.CurrentOverlay is Shop);
            Assert.Equal(ContractStatus.Contractable, driver.ContractStatus);
            GameRun.Do("call Shop Shop.Back");
            // The credits are put back before the rejected offers.
            GameRun.Do("options SoftCurrency 46000");
            GameRun.Do("options AddSoftCurrency");
            GameRun.Do("wait 1");

            // Offers under the asked salary, each answered at once by a phone call (2 gold a round).
            GameRun.Do("options HardCurrency 50");
            // 50 more gold makes 100; each phone call on a ten-round offer costs 20, so after the
            // i-th call 100 - 20i remain: 80, 60, then 40.
            GameRun.Do("options AddHardCurrency");
            for (int i = 1; i <= 3; i++)
            {
                OfferAndSpeedUp("minus", "AgentPhoneCall");
                Assert.Contains("_contractResult [Text] \"Offer rejected\"", GameRun.Do("tree ContractResponseOverlay"));
                Assert.Equal(i, driver.NumRejectedContracts);
                Assert.Equal(100 - 20 * i, User.CurrentUser.HardCurrency);
                // After the third rejection the overlay stays open so its final message can be
                // read before OK.
                if (i < 3)
                    GameRun.Do("call ContractResponseOverlay ContractResponseOverlay.OnOkClick");
                GameRun.Do("wait 1");
            }
            Assert.Contains("\"The driver rejected your offer and will not negotiate with you again.\"", GameRun.Do("tree ContractResponseOverlay"));
            GameRun.Do("call ContractResponseOverlay ContractResponseOverlay.OnOkClick");
            GameRun.Do("wait 2");
            // A new offer to this driver only gets a rejection modal, and after it he is no longer
            // among the market's available members.
            GameRun.Do("call InfoDriver InfoDriver.MakeOffer");
            Assert.Contains("title [Text] \"Offer rejected\"", GameRun.Do("tree GenericMessageModal"));
            GameRun.Do("call GenericMessageModal GenericMessageModal.OkClick");
            GameRun.Do("wait 3");
            Assert.Equal(GameScreens.Market, ScreenManager.Instance.CurrentScreenType);
            Assert.DoesNotContain(driver, DriversMarketController.Instance.SelectedMarket.AvailableMembers);
        }

        [Fact]
        public void WithNoFreeSeatASignedDriverSendsToTheRoster()
        {
            CareerTests.ToDashboard();
            var team = User.CurrentUser.Team;
            // A dinner with the agent (5 gold) makes the driver accept at once; the fourth driver
            // fills the last reserve seat.
            IDriver fourth = OpenMarketDriver(0);
            // With no price change the dinner costs 5 of the 50 starting gold, leaving the 45
            // checked below.
            OfferAndSpeedUp(null, "AgentDinner");
            GameRun.Do("call ContractResponseOverlay ContractResponseOverlay.OnOkClick");
            GameRun.Do("call MarketNewDriverOverlay MarketNewDriverOverlay.Back");
            GameRun.Do("wait 3");
            Assert.Contains(fourth, team.ReserveDrivers);
            Assert.Equal(45, User.CurrentUser.HardCurrency);

            GameRun.Do("call Market Market.Back");
            GameRun.Do("wait 2");
            IDriver fifth = OpenMarketDriver(0);
            OfferAndSpeedUp(null, "AgentDinner");
            GameRun.Do("call ContractResponseOverlay ContractResponseOverlay.OnOkClick");
            GameRun.Do("wait 1");
            // With every reserve seat taken, the accepted contract opens a No free seat modal; its
            // OK leads to the Drivers screen, the driver stays SignedContract and the active
            // drivers remain four.
            Assert.Contains("title [Text] \"No free seat\"", GameRun.Do("tree GenericMessageModal"));
            GameRun.Do("call GenericMessageModal GenericMessageModal.OkClick");
            GameRun.Do("wait 3");
            Assert.Equal(GameScreens.Drivers, ScreenManager.Instance.CurrentScreenType);
            Assert.Equal(ContractStatus.SignedContract, fifth.ContractStatus);
            Assert.Equal(4, team.ActiveDrivers.Count);
        }

        // A race driver of the Drivers screen (the first seat's or the second's), sold.
        static void SellDriver(int seat = 0)
        {
            GameRun.Do("call Dashboard Dashboard.GoTo Drivers");
            GameRun.Do("wait 2");
            // The seat index picks the first or second cell; the sale is confirmed in the modal,
            // and Back leaves the Drivers screen so the next call starts from the Dashboard.
            GameRun.Do("call Drivers/mainDrivers/cellPrefab(Clone)[" + seat + "] DriverCell.OnClick");
            GameRun.Do("call Drivers/mainDrivers/cellPrefab(Clone)[" + seat + "] DriverCell.InfoClick");
            GameRun.Do("wait 2");
            GameRun.Do("call InfoDriver InfoDriver.ShowSellDriverDialog");
            GameRun.Do("call GenericMessageModal GenericMessageModal.OkClick");
            GameRun.Do("wait 2");
            GameRun.Do("call Drivers Drivers.Back");
            GameRun.Do("wait 2");
        }

        [Fact]
        public void ATeamShortOfDriversBeforeTheRaceTakesAFreeTestDriverThenOneForAVideo()
        {
            CareerTests.ToDashboard();
            var team = User.CurrentUser.Team;
            SellDriver();
            SellDriver();
            // Two sales leave one active driver, so a seat is empty for the coming race.
            Assert.Single(team.ActiveDrivers);
            // The turn before the first race asks for test drivers; after the free one the last
            // driver is sold too, and the next ask takes one for a rewarded video.
            for (int pick = 0; pick < 2; pick++)
            {
                // Other news (a contract about to expire) is dismissed.
                PlayTurnsUntil(() => GameRun.Do("tree ScreenManager/_modalCanvas").Contains("\"You need two drivers to race.\""), 24);
                Assert.Contains("\"You need two drivers to race.\"", GameRun.Do("tree ScreenManager/_modalCanvas"));
                // The first option of the decision opens TestDriverChoice.
                GameRun.Do("call DecisionTimeWithPortrait DecisionTimeWithPortrait.OnClickOption DecisionTimeWithPortrait/options/buttonDecisionPrefab(Clone)[0]");
                GameRun.Do("wait 2");
                string shown = GameRun.Do("tree TestDriverChoice");
                // Read before the pick, so a changed FirstTestDriver afterwards tells which seat
                // was filled.
                IDriver firstTest = team.FirstTestDriver;
                GameRun.Do(pick == 0 ? "call TestDriverChoice TestDriverChoice.FreeClick" : "call TestDriverChoice TestDriverChoice.ViewAdsClick");
                GameRun.Do("wait 3");
                // The label named the seat the pick filled.
                Assert.Contains("position [Text] \"" + (team.FirstTestDriver != firstTest ? "First driver" : "Second driver") + "\"", shown);
                Assert.Equal(GameScreens.Dashboard, ScreenManager.Instance.CurrentScreenType);
                if (pick == 0)
                    SellDriver(team.FirstDriver != null ? 0 : 1);
            }
            // Both picks together fill both test driver seats.
            Assert.NotNull(team.FirstTestDriver);
            Assert.NotNull(team.SecondTestDriver);
        }
    }
}
