using System.IO;
using IxvoZo;
using MellaNo;
using PrineFen.Garage;
using PrineFen.TeamMembers;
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
        public void TheStartedServicesServeTheirConfiguration()
        {
            GameRun.Boot();

            // Read by AppController's loading from Configuration/GarageDataConf and the name tables.
            Assert.Equal(3, InstantiatedSingleton<GarageToolbox>.Instance.GetComponentTypesForArea(SkillType.Power).Length);
            var members = InstantiatedSingleton<TeamMemberToolbox>.Instance;
            string country = members.GenerateCountryCode();
            Assert.Contains(country, new[] { "IT", "GB" });
            Assert.False(string.IsNullOrEmpty(members.GenerateName(country)));
        }
    }
}
