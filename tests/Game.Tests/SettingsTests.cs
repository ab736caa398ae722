/*
 * Checks that the music switch in Settings mutes audio at once and that the mute survives a
 * restart, read back both from AudioManager and from the switch states shown.
 */
using IxvoZo;
using MellaNo;
using Xunit;

namespace Game.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void MusicSwitchedOffInSettingsStaysOffAfterARestart()
        {
            GameRun.Boot();
            GameRun.Do("call StartAppMenu StartAppMenu.OnClickSettingsBtn");
            GameRun.Do("wait 1");
            Assert.Contains("\"Settings\"", GameRun.Do("tree Settings"));
            Assert.Contains("_onState", GameRun.Do("tree Settings/music"));

            // The switch is flipped, then Settings' handler is passed that switch's path, and the
            // volume is expected to read 0 right away.
            GameRun.Do("call Settings/music SwitchButton.Switch");
            GameRun.Do("call Settings Settings.OnClickMusic Settings/music");
            Assert.Equal(0f, AudioManager.musicVolume);
            GameRun.Do("call Settings Settings.OnClickCredits");
            Assert.IsType<Credits>(ScreenManager.Instance.CurrentOverlay);
            GameRun.Do("quit");

            GameRun.Restart();
            // After the reload, music stays at 0 while effects stay at 1.
            Assert.Equal(0f, AudioManager.musicVolume);
            Assert.Equal(1f, AudioManager.sfxVolume);
            GameRun.Do("call StartAppMenu StartAppMenu.OnClickSettingsBtn");
            GameRun.Do("wait 1");
            Assert.Contains("_offState", GameRun.Do("tree Settings/music"));
            Assert.Contains("_onState", GameRun.Do("tree Settings/fx"));
        }
    }
}
