/*
 * Drives the game through GameRun's text commands to check startup. One test boots to the title
 * screen, reads its element tree and confirms that quitting writes the LocalUserState save under
 * the data folder. The other reaches the career dashboard under a German culture and checks reward
 * and upgrade values.
 */
using System.Globalization;
using System.IO;
using MellaNo;
using PrineFen.Garage;
using PrineFen.Teams;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void BootsThroughTheSplashToTheTitleScreenAndSavesOnQuit()
        {
            GameRun.Boot();

            Assert.Equal(GameScreens.StartAppMenu, ScreenManager.Instance.CurrentScreenType);
            string tree = GameRun.Do("tree StartAppMenu");
            Assert.Contains("\"New career\"", tree);
            Assert.Contains("_continue [Button] (not interactable)", tree);

            GameRun.Do("quit");
            Assert.True(File.Exists(Path.Combine(GameRun.DataDir, "Saves", "LocalUserState")));
        }

        [Fact]
        public void OnADeviceThatWritesDecimalsWithACommaTheRewardsAndUpgradesReadAsWritten()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // de-DE writes decimals with a comma, so the values below must not depend on the
            // device's number format.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                CareerTests.ToDashboard();
                var champ = ChampionshipController.Instance;
                // Second place earns 0.8 of the race reward, and a first engine level adds 5% top speed.
                Assert.Equal((int)(champ.raceReward * 0.8f), champ.GetRaceSCReward(2));
                Assert.Equal(0.05f, GarageDataConfigurator.Instance.GetSkillPercentageIncrease(ChampionshipLevel.Tier1, ComponentType.Engine, 0, CarSkillMap.TOP), 3);
            }
            finally
            {
                // Restored in finally so that a failing assert doesn't leave German formatting in
                // place for later tests.
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
