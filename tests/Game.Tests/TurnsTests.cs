/*
 * Drives a career's turn loop through run/'s command strings and direct calls on the game's
 * singletons, checking the month-end salary reports, the inbox, and the credit warnings and
 * contract cuts that follow unpaid months. Each scenario starts from CareerTests.ToDashboard. The
 * helpers PlayTurn, ChooseOption, Modal and OpenInbox wrap the repeated command sequences. Each
 * action is followed by a simulated wait, so screens and modals have opened before the next "tree"
 * read is matched against their text.
 */
using System.Linq;
using System.Reflection;
using IxvoZo;
using DradeVio.Finance;
using MellaNo;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class TurnsTests
    {
        static void PlayTurn()
        {
            // Gives the turn ten simulated seconds to play out before the caller inspects what it
            // opened.
            GameRun.Do("call Dashboard Dashboard.PlayNextTurn true");
            GameRun.Do("wait 10");
        }

        static void ChooseOption(int index)
        {
            // Clicks the option at index, counted in the order GetComponentsInChildren returns the
            // buttons. If no such modal is open, FindObjectOfType gives null and the next line
            // throws.
            var modal = Object.FindObjectOfType<DecisionTimeWithPortrait>();
            modal.OnClickOption(modal.GetComponentsInChildren<ButtonOption>()[index]);
            GameRun.Do("wait 3");
        }

        static string Modal()
        {
            // Reads the whole modal canvas, so callers match text of whatever modal is open,
            // whatever its type.
            return GameRun.Do("tree ScreenManager/_modalCanvas");
        }

        [Fact]
        public void TurnsFromTheDashboardPayTheMonthFillTheInboxAndReachQualifying()
        {
            CareerTests.ToDashboard();
            // A fresh career starts with an empty inbox.
            Assert.Contains("\"No new notifications\"", OpenInbox());
            GameRun.Do("call Notifications/backButton BackButton.OnBack");
            GameRun.Do("wait 2");
            GameRun.Do("call Dashboard Dashboard.GoTo SeasonView");
            GameRun.Do("wait 2");
            Assert.Contains("prefab [Text, Title] \"Calendar\"", GameRun.Do("tree SeasonView"));
            // The back button's own sound, not the default select sound.
            var sound = Object.FindObjectOfType<SeasonView>().GetComponentInChildren<BackButton>().GetComponent<AudioBtn>();
            // clipSetting is private, so it is read by reflection; Assert.Same checks that it is
            // the very backButton setting object.
            Assert.Same(AudioConfiguration.instance.backButton, typeof(AudioBtn).GetField("clipSetting", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sound));
            GameRun.Do("call SeasonView/backButton BackButton.OnBack");
            GameRun.Do("wait 2");

            // January ends on the second turn: the report lists the salaries, paid when it closes.
            PlayTurn();
            string report = GameRun.Do("tree EndMonthReport");
            // Removing "\r" lets the two-line label/value pattern match whichever line ending the
            // tree uses. The report shows the balance before the salaries are taken; closing it
            // pays them: 50k − 3k gives the 47k checked below.
            Assert.Contains("label [Text] \"Salaries\"\n      value [Text] \"3k\"", report.Replace("\r", ""));
            Assert.Contains("_balance [Text] \"50k\"", report);
            GameRun.Do("call EndMonthReport EndMonthReport.CloseOverlay");
            GameRun.Do("wait 3");
            Assert.Contains("\"47k\"", GameRun.Do("tree Dashboard/header/SecondaryHeader/_scQnt"));

            // Each month's report in turn, up to the race turn.
            while (!GameRun.Do("tree Dashboard/turnButton/Text").Contains("Go to race"))
            {
                PlayTurn();
                if (Object.FindObjectOfType<EndMonthReport>() != null)
                    GameRun.Do("call EndMonthReport EndMonthReport.CloseOverlay");
                GameRun.Do("wait 3");
            }
            // The first quoted string in the header's tree is the month label.
            Assert.Equal("Jun", GameRun.Do("tree Dashboard/header/_season").Split('"')[1]);
            // Four more months of 3k salaries (Feb to May) after January's payment: 47k − 12k =
            // 35k.
            Assert.Contains("\"35k\"", GameRun.Do("tree Dashboard/header/SecondaryHeader/_scQnt"));

            // Without two drivers the race waits: the team news (DriversTests answers it) posts to the inbox.
            GameRun.Do("options DeleteFirstDriver");
            GameRun.Do("options DeleteSecondDriver");
            PlayTurn();
            Assert.Contains("count [Text] \"1\"", GameRun.Do("tree Dashboard/tiles/Inbox"));
            ChooseOption(0);
            GameRun.Do("call TestDriverChoice TestDriverChoice.FreeClick");
            GameRun.Do("wait 3");
            string inbox = OpenInbox();
            Assert.Contains("title [Text] \"Team news\"", inbox);
            Assert.Contains("description [Text] \"You need two drivers to race.\"", inbox);
            GameRun.Do("call Notifications/backButton BackButton.OnBack");
            GameRun.Do("wait 2");
            Assert.DoesNotContain("badge", GameRun.Do("tree Dashboard/tiles/Inbox"));

            PlayTurn();
            // With the team news answered, this turn loads the Qualify scene and makes a
            // FourthTurn current.
            Assert.Equal("Qualify", SceneManager.GetActiveScene().name);
            Assert.IsType<FourthTurn>(TurnController.Instance.currTurn);
        }

        [Fact]
        public void AMonthThatCannotPayTheSalariesWarnsTwiceThenShortensTheContracts()
        {
            CareerTests.ToDashboard();
            var user = UserState.Instance;
            var team = user.CurrentUser.Team;

            // Paid: the salaries leave the balance and the counter stays at zero.
            FinanceController.Instance.EvalMonthBalance();
            // Called directly, without a turn: 50000 − 3000 leaves 47000 and no missed payment.
            Assert.Equal((47000, 0), (team.SoftCurrency, user.NoPayCounter));

            // Short of money each month: two warnings, then the drivers' contracts are cut.
            user.AddSoftCurrency(-46000);
            string[] expected = { "Add funds before the next month ends.", "This is the last warning.", "They refuse to race" };
            int[] before = team.ActiveDrivers.Select(d => d.ContractLength).ToArray();
            for (int month = 0; month < 3; month++)
            {
                FinanceController.Instance.EvalMonthBalance();
                GameRun.Do("wait 1");
                // The counter rises 1, 2, 3, and expected[month] is the message for that count.
                Assert.Equal(month + 1, user.NoPayCounter);
                Assert.Contains(expected[month], Modal());
                ChooseOption(1);
            }
            Assert.Equal(0, team.SoftCurrency);
            // Each contract is cut: over 20 becomes 20, otherwise max(1, (int)(length / 1.5)); for
            // example 12 gives 8, and 1 gives 0, which becomes 1.
            Assert.All(team.ActiveDrivers.Select(d => d.ContractLength).Zip(before),
                p => Assert.Equal(p.Second > 20 ? 20 : System.Math.Max(1, (int)(p.Second / 1.5f)), p.First));

            // A turn from the Dashboard with no credits left: after the month's report, the team news
            // offers the shop; zero is also under the low mark, so the low-credit warning follows.
            PlayTurn();
            // With the balance at 0, this turn ends a month, so its report must be closed first.
            GameRun.Do("call EndMonthReport EndMonthReport.CloseOverlay");
            GameRun.Do("wait 3");
            string modal = Modal();
            Assert.Contains("dialogText [Text] \"You have no credits left.\"", modal);
            Assert.Contains("Text [Text] \"Go to the shop\"", modal);
            Assert.Contains("Text [Text] \"Ignore\"", modal);
            // The second option ignores the shop offer, and the low-credit warning then opens.
            ChooseOption(1);
            Assert.Contains("dialogText [Text] \"Your credits are running low.\"", Modal());
            ChooseOption(1);

            // A turn that leaves the credits at the low mark brings only the low-credit warning.
            user.AddSoftCurrency(5000);
            PlayTurn();
            modal = Modal();
            Assert.Contains("dialogText [Text] \"Your credits are running low.\"", modal);
            Assert.DoesNotContain("no credits", modal);
            ChooseOption(1);
            // Both warnings were also posted to the inbox and are still listed there.
            string inbox = OpenInbox();
            Assert.Contains("description [Text] \"You have no credits left.\"", inbox);
            Assert.Contains("description [Text] \"Your credits are running low.\"", inbox);
        }

        [Fact]
        public void AmountsKeepTheirSignAtAnyScale()
        {
            // Below 1000 the amount is printed plainly; above it, two decimals are shown unless
            // the thousands are whole: -1500 gives "-1.50k" and -2000 gives "-2k".
            Assert.Equal(("-500", "-1.50k", "-2k"), ((-500).KiloFormat(), (-1500).KiloFormat(), (-2000).KiloFormat()));
        }

        static string OpenInbox()
        {
            // Callers leave the Notifications screen again through its back button.
            GameRun.Do("call Dashboard Dashboard.GoTo Notifications");
            GameRun.Do("wait 2");
            return GameRun.Do("tree ScreenManager/_canvasRoot/Notifications");
        }
    }
}
