/*
 * Plays the driver academy through a live game run, using text commands passed to GameRun.Do. A
 * command either calls a method on a named object, waits, quits, or asks for a tree whose text
 * dump the asserts search. Each test starts a new career and opens the academy through
 * OpenAcademy. It then follows one path: training the reserve driver for two turns and collecting
 * the skill, keeping a chosen skill across screens, the market offer when there is no reserve,
 * paying hard currency to skip, or the special seats' hour-long lock. Besides reading the dumps,
 * the tests read and change the game's singletons directly.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DradeVio.Academy;
using MellaNo;
using PrineFen.TeamMembers;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class AcademyTests
    {
        // A seat's lock counts real time: an hour, less what the machine took since the clock started.
        const string HourLeft = "_timerLockLeft \\[Text\\] \"(01:00:00|00:5[0-9]:[0-5][0-9])\"";

        // A new career on the Dashboard, then the academy as its tile opens it (the tutorial keeps the
        // tile locked until the first race, so the tile's GoTo is called as the inspector wires it).
        static Driver OpenAcademy()
        {
            CareerTests.ToDashboard();
            GameRun.Do("call Dashboard Dashboard.GoTo DriverAcademy");
            GameRun.Do("wait 2");
            // The cast assumes the new career's first reserve entry is a Driver. Later tests also
            // rely on him being the only reserve.
            return (Driver)UserState.Instance.CurrentUser.Team.ReserveDrivers[0];
        }

        // The player comes back an hour later (the seats' clock started an hour earlier), when the first
        // special seat is free, and reopens the academy.
        static void ComeBackAnHourLater()
        {
            // The save is read only after quitting, so the edit works on what the game left on
            // disk, and the restarted game loads the edited state.
            GameRun.Do("quit");
            string save = Path.Combine(GameRun.DataDir, "Saves", "DriverAcademyState");
            // Latin1 maps each byte to one char and back, so any bytes outside ASCII survive the
            // round trip unchanged.
            string state = Encoding.Latin1.GetString(File.ReadAllBytes(save));
            // Only positive stamps are shifted, so a zero stamp (a clock that has not started)
            // stays as it is. Subtracting 3601 moves the start back one second more than an hour,
            // so the first special seat's hour has already run out. For example, 1000000 becomes
            // 996399.
            state = Regex.Replace(state, "\"_startTimer\": ([1-9][0-9]*)", m => "\"_startTimer\": " + (long.Parse(m.Groups[1].Value) - 3601));
            File.WriteAllBytes(save, Encoding.Latin1.GetBytes(state));
            GameRun.Restart();
            // Continue loads the edited save into the restarted game before the academy is
            // reopened.
            GameRun.Do("call StartAppMenu StartAppMenu.ContinueBtn");
            GameRun.Do("wait 6");
            GameRun.Do("call Dashboard Dashboard.GoTo DriverAcademy");
            GameRun.Do("wait 2");
        }

        static void TrainOnTrackDay(SkillType skill)
        {
            GameRun.Do("call DriverAcademy/_trackDay AcademySeat.OnClick");
            GameRun.Do("wait 2");
            // This clicks the skill entry the overlay created. First throws if that skill is not
            // offered, which fails the test at this point.
            Object.FindObjectsOfType<SelectableSkill>().First(s => s.SkillType == skill).OnClick();
            GameRun.Do("call DriverAcademyOverlay DriverAcademyOverlay.StartTraining");
            GameRun.Do("wait 1");
        }

        [Fact]
        public void TheReserveDriverTrainsForTwoTurnsThenComesBackWithTheSkillRaisedAndTheSeatFrees()
        {
            Driver reserve = OpenAcademy();
            int level = reserve.GetSkill(SkillType.Defense).SkillLevel;
            TrainOnTrackDay(SkillType.Defense);
            string seat = GameRun.Do("tree DriverAcademy/_trackDay");
            // The seat's dump names the skill in training and shows its rounds left, with the
            // rich-text tags as written.
            Assert.Contains("_skillInTraining [Text] \"Defense\"", seat);
            Assert.Contains("\"Rounds left: <B>2</B>\"", seat);
            Assert.True(reserve.isLockedInTraining);

            GameRun.Do("call DriverAcademy DriverAcademy.GoTo Dashboard");
            GameRun.Do("wait 2");
            GameRun.Do("call Dashboard Dashboard.PlayNextTurn true");
            GameRun.Do("wait 10");
            // The first turn ends on the month report, which is closed so the Dashboard can play
            // the second turn.
            GameRun.Do("call EndMonthReport EndMonthReport.CloseOverlay");
            GameRun.Do("wait 2");
            GameRun.Do("call Dashboard Dashboard.PlayNextTurn true");
            GameRun.Do("wait 10");
            // After the second turn the academy's end-of-training dialog is on top, and the only
            // option must be clicked to go on.
            Assert.Contains("dialogText [Text] \"The academy training is over.\"", GameRun.Do("tree DecisionTimeWithPortrait"));
            // The option is addressed by the path of the instantiated button prefab, which carries
            // the "(Clone)" suffix.
            GameRun.Do("call DecisionTimeWithPortrait DecisionTimeWithPortrait.OnClickOption \"DecisionTimeWithPortrait/options/buttonDecisionPrefab(Clone)\"");
            GameRun.Do("wait 2");
            Assert.Contains("\"Training complete\"", GameRun.Do("tree DriverAcademy/_trackDay"));

            // Collecting the finished training opens the rewards overlay. It must show the
            // driver's name, the skill and the level one above the one read before training.
            GameRun.Do("call DriverAcademy/_trackDay AcademySeat.OnUpgrade");
            GameRun.Do("wait 2");
            string reward = GameRun.Do("tree RewardsOverlay/driverReward");
            Assert.Contains("title [Text] \"" + reserve.GetFullName() + "\"", reward);
            Assert.Contains("skillName [Text] \"Defense\"", reward);
            Assert.Contains("_newLevelTxt [Text] \"" + (level + 1) + "\"", reward);
            GameRun.Do("call RewardsOverlay RewardsOverlay.NextRewardClick");
            GameRun.Do("wait 2");
            // With a single reward, the next click leaves no overlay open.
            Assert.Null(ScreenManager.Instance.CurrentOverlay);
            Assert.Equal(level + 1, reserve.GetSkill(SkillType.Defense).SkillLevel);
            Assert.False(reserve.isLockedInTraining);
            // The seat is free again and back to asking for a skill.
            Assert.Contains("_skillTrainable [Text] \"Select a skill\"", GameRun.Do("tree DriverAcademy/_trackDay"));

            // The upgrade replayed the screen's enter animation (RefreshAnim); once it is over, Back leaves.
            GameRun.Do("call DriverAcademy/backButton BackButton.OnBack");
            GameRun.Do("wait 2");
            Assert.Equal(GameScreens.Dashboard, ScreenManager.Instance.CurrentScreenType);
        }

        [Fact]
        public void ATrainingKeepsItsSkillWhenTheSpecialSeatIsOpenedAndLeft()
        {
            OpenAcademy();
            ComeBackAnHourLater();
            // The track day trains a skill other than the one the special seat preselects.
            SkillType special = DriverAcademyController.Instance.GetSlotWithID("special1").skills[0].skill;
            // The skills must differ, so the final check can tell the track day's skill from the
            // one the special seat preselects. For example, if special1 preselects Defense, the
            // track day trains Attack.
            SkillType skill = special == SkillType.Defense ? SkillType.Attack : SkillType.Defense;
            TrainOnTrackDay(skill);

            // The special seat's overlay is opened and left. Then the academy is left and
            // reopened, and the track day must still show its own skill.
            GameRun.Do("call DriverAcademy/_special1 AcademySeat.OnClick");
            GameRun.Do("wait 2");
            GameRun.Do("call DriverAcademyOverlay DriverAcademyOverlay.Back");
            GameRun.Do("wait 2");
            GameRun.Do("call DriverAcademy DriverAcademy.GoTo Dashboard");
            GameRun.Do("wait 2");
            GameRun.Do("call Dashboard Dashboard.GoTo DriverAcademy");
            GameRun.Do("wait 2");
            Assert.Contains("_skillInTraining [Text] \"" + skill + "\"", GameRun.Do("tree DriverAcademy/_trackDay"));
        }

        [Fact]
        public void WithoutAReserveDriverTheSeatOffersTheMarket()
        {
            Driver reserve = OpenAcademy();
            // Selling the only reserve driver leaves the seat with no one to train.
            DradeVio.Teams.TeamsController.Instance.SellDriver(UserState.Instance.CurrentUser.Team, reserve);

            GameRun.Do("call DriverAcademy/_trackDay AcademySeat.OnClick");
            // The message appears within the click, with no wait. The null overlay shows that the
            // seat's overlay did not open.
            Assert.Contains("\"You need a reserve driver to train. Hire one in the market.\"", GameRun.Do("tree GenericMessageModal"));
            Assert.Null(ScreenManager.Instance.CurrentOverlay);
            GameRun.Do("call GenericMessageModal GenericMessageModal.OkClick");
            GameRun.Do("wait 2");
            Assert.Equal(GameScreens.Market, ScreenManager.Instance.CurrentScreenType);

            // The market's Back returns to the academy, and the academy's to the Dashboard.
            GameRun.Do("call Market Market.Back");
            GameRun.Do("wait 2");
            Assert.Equal(GameScreens.DriverAcademy, ScreenManager.Instance.CurrentScreenType);
            GameRun.Do("call DriverAcademy/backButton BackButton.OnBack");
            GameRun.Do("wait 2");
            Assert.Equal(GameScreens.Dashboard, ScreenManager.Instance.CurrentScreenType);
        }

        [Fact]
        public void SkippingCostsHardCurrencyPerTurnLeftAndIsRefusedWhenShort()
        {
            Driver reserve = OpenAcademy();
            TrainOnTrackDay(SkillType.Attack);
            var slot = DriverAcademyController.Instance.GetSlotWithID("trackDay");
            // The price is two turns left times the per-turn skip price from the configuration.
            Assert.Equal(2 * AppConfiguration.instance.HCTurnSkip, slot.hardCurrencyToEndTraining);
            // The shown 4 matches only while HCTurnSkip is 2 (2 turns × 2).
            Assert.Contains("_inTrainingSkipHC [Text] \"4\"", GameRun.Do("tree DriverAcademy/_trackDay"));

            // Short of hard currency: the HC modal, and the training goes on.
            UserState.Instance.AddHardCurrency(-UserState.Instance.CurrentUser.HardCurrency + 3);
            // The balance has just been set to 3 (adding minus the balance plus 3), one short of
            // the price of 4, so the skip must open a modal instead of paying.
            GameRun.Do("call DriverAcademy/_trackDay AcademySeat.OnSkip");
            Assert.NotNull(ScreenManager.Instance.CurrentModal);
            GameRun.Do("call GenericMessageModal GenericMessageModal.CancelClick");
            GameRun.Do("wait 1");
            Assert.Equal(3, UserState.Instance.CurrentUser.HardCurrency);
            // Cancelling spends nothing and leaves both turns on the timer.
            Assert.Equal(2, slot.timerToTrainingMember.timeLeft);

            // Exactly enough: paid, and the training is complete at once.
            UserState.Instance.AddHardCurrency(1);
            int level = reserve.GetSkill(SkillType.Attack).SkillLevel;
            GameRun.Do("call DriverAcademy/_trackDay AcademySeat.OnSkip");
            GameRun.Do("wait 1");
            // Paying exactly 4 from a balance of 4 leaves 0.
            Assert.Equal(0, UserState.Instance.CurrentUser.HardCurrency);
            Assert.Contains("\"Training complete\"", GameRun.Do("tree DriverAcademy/_trackDay"));
            GameRun.Do("call DriverAcademy/_trackDay AcademySeat.OnUpgrade");
            // No wait follows the upgrade call, so the level must already have risen by the time
            // it returns.
            Assert.Equal(level + 1, reserve.GetSkill(SkillType.Attack).SkillLevel);
        }

        [Fact]
        public void TheSpecialSeatOpensAnHourLaterAndADriverInTrainingCannotTakeASecondSeat()
        {
            Driver reserve = OpenAcademy();
            // Right after the career starts, the first special seat is still locked for about an
            // hour.
            Assert.Matches(HourLeft, GameRun.Do("tree DriverAcademy/_special1"));
            ComeBackAnHourLater();
            // Fetched again after the restart, since the Assert.Same below compares against the
            // driver the reloaded team holds.
            reserve = (Driver)UserState.Instance.CurrentUser.Team.ReserveDrivers[0];
            // Only the dump's first line, the seat's own node, is checked. Without the "(not
            // interactable)" marker the seat can be clicked.
            Assert.DoesNotContain("(not interactable)", GameRun.Do("tree DriverAcademy/_special1").Split('\n')[0]);

            GameRun.Do("call DriverAcademy/_special1 AcademySeat.OnClick");
            GameRun.Do("wait 2");
            GameRun.Do("call DriverAcademyOverlay DriverAcademyOverlay.StartTraining");
            GameRun.Do("wait 1");
            Assert.Contains("\"Rounds left: <B>2</B>\"", GameRun.Do("tree DriverAcademy/_special1"));
            // Taking the first special seat starts the second one's clock.
            Assert.Matches(HourLeft, GameRun.Do("tree DriverAcademy/_special2"));

            // The only reserve driver is already training: the track day refuses him.
            GameRun.Do("call DriverAcademy/_trackDay AcademySeat.OnClick");
            GameRun.Do("wait 2");
            GameRun.Do("call DriverAcademyOverlay DriverAcademyOverlay.StartTraining");
            // StartTraining is checked with no wait: the modal comes up at once, and the track day
            // takes no one.
            Assert.Contains("\"No reserve driver\"", GameRun.Do("tree GenericMessageModal"));
            Assert.True(DriverAcademyController.Instance.GetSlotWithID("trackDay").isFree);
            Assert.Same(reserve, DriverAcademyController.Instance.GetSlotWithID("special1").member);
        }
    }
}
