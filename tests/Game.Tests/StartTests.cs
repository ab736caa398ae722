using System.IO;
using MellaNo;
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
    }
}
