using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading;
using GameServer;
using IxvoZo;
using IxvoZo.Share;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The share switch of Settings, against the game server started here on a free loopback port.
    /// </summary>
    public class ShareTests : IDisposable
    {
        const string SettingsPath = "ScreenManager/_overlayCanvas/Settings";
        readonly string serverData = Path.Combine(Path.GetTempPath(), "game-server-tests-" + Guid.NewGuid().ToString("N"));
        readonly int port = FreePort();

        public ShareTests()
        {
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port + "/api");
            Environment.SetEnvironmentVariable("GAME_SOCIAL_USER_ID", "fb-1001");
            Environment.SetEnvironmentVariable("GAME_SOCIAL_NICKNAME", "Ann");
        }

        public void Dispose()
        {
            foreach (string name in new[] { "GAME_SERVER_URL", "GAME_SOCIAL_USER_ID", "GAME_SOCIAL_NICKNAME" })
                Environment.SetEnvironmentVariable(name, null);
        }

        [Fact]
        public void SwitchingShareOnRegistersTheUserOnFirstUseAndFindsItOnTheSecond()
        {
            UserServer server = new UserServer(port, serverData);
            server.Start();
            try
            {
                GameRun.Boot();
                SwitchFacebookOn();
                string id = PlayerPref("userver_id");
                JsonArray users = JsonNode.Parse(File.ReadAllText(Path.Combine(serverData, "users.json"))).AsArray();
                Assert.Single(users);
                Assert.Equal(id, (string)users[0]["_id"]);
                Assert.Equal("fb-1001", (string)users[0]["_socialId"]);
                Assert.Equal("Ann", (string)users[0]["nickname"]);
                Assert.Equal("Ann", InstantiatedSingleton<UserState>.Instance.CurrentUser.Nickname);

                // Another device (a fresh save folder) signing in as the same user gets the same account.
                GameRun.Boot();
                Assert.Null(PlayerPref("userver_id"));
                SwitchFacebookOn();
                Assert.Equal(id, PlayerPref("userver_id"));
                Assert.Single(JsonNode.Parse(File.ReadAllText(Path.Combine(serverData, "users.json"))).AsArray());
                Assert.Equal("Ann", InstantiatedSingleton<UserState>.Instance.CurrentUser.Nickname);
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void WithTheServerDownTheSwitchStaysOnWithoutAnAccount()
        {
            GameRun.Boot();
            GameRun.Do("call ScreenManager/_canvasRoot/StartAppMenu StartAppMenu.OnClickSettingsBtn");
            Engine.Run(1f);
            GameRun.Do("call " + SettingsPath + " Settings.OnClickShare " + SettingsPath + "/facebook");
            Stopwatch clock = Stopwatch.StartNew();
            while (clock.Elapsed.TotalSeconds < 2)
            {
                Engine.Frame();
                Thread.Sleep(10);
            }
            Assert.Null(PlayerPref("userver_id"));
            Assert.Equal(1L, (long)JsonNode.Parse(File.ReadAllText(Path.Combine(GameRun.DataDir, "prefs.json")))["social_facebook"]);
        }

        [Fact]
        public void LoggingInAtRegistrationOpensMyTeamWithTheNickname()
        {
            GameRun.Boot();
            GameRun.Do("call StartAppMenu StartAppMenu.GoTo UserRegistration");
            GameRun.Do("wait 1");
            Assert.Contains("loginButton [Button]", GameRun.Do("tree UserRegistration/ShareStartMenu"));

            // No user signs in to the network: the sign-in is cancelled and the screen stays.
            Environment.SetEnvironmentVariable("GAME_SOCIAL_USER_ID", null);
            GameRun.Do("call UserRegistration/ShareStartMenu ShareStartMenu.Login");
            GameRun.Do("wait 1");
            Assert.Equal(MellaNo.GameScreens.UserRegistration, MellaNo.ScreenManager.Instance.CurrentScreenType);

            Environment.SetEnvironmentVariable("GAME_SOCIAL_USER_ID", "fb-1001");
            GameRun.Do("call UserRegistration/ShareStartMenu ShareStartMenu.Login");
            GameRun.Do("wait 1");
            Assert.Equal(MellaNo.GameScreens.MyTeam, MellaNo.ScreenManager.Instance.CurrentScreenType);
            Assert.Equal("Ann", InstantiatedSingleton<UserState>.Instance.CurrentUser.Nickname);
            GameRun.Do("call UserRegistration/ShareStartMenu ShareStartMenu.Logout");
            Assert.False(ShareManager.Instance.IsLoggedWithSocial(SocialType.facebook));
        }

        // Opens Settings from the title screen, clicks the Facebook switch and runs frames until the
        // loading screen is gone (the server answers in real time).
        static void SwitchFacebookOn()
        {
            GameRun.Do("call ScreenManager/_canvasRoot/StartAppMenu StartAppMenu.OnClickSettingsBtn");
            Engine.Run(1f);
            Assert.Contains("facebook [SwitchButton]\n    _offState", GameRun.Do("tree " + SettingsPath));
            GameRun.Do("call " + SettingsPath + " Settings.OnClickShare " + SettingsPath + "/facebook");
            Stopwatch clock = Stopwatch.StartNew();
            while (GameRun.Do("tree ScreenManager/_overUICanvas").Contains("LoadingScreen") && clock.Elapsed.TotalSeconds < 20)
            {
                Engine.Frame();
                Thread.Sleep(10);
            }
            string tree = GameRun.Do("tree ScreenManager/_overUICanvas");
            Assert.DoesNotContain("LoadingScreen", tree);
            Assert.Contains("facebook [SwitchButton]\n    _onState", GameRun.Do("tree " + SettingsPath));
        }

        static string PlayerPref(string key)
        {
            string file = Path.Combine(GameRun.DataDir, "prefs.json");
            return File.Exists(file) ? (string)JsonNode.Parse(File.ReadAllText(file))[key] : null;
        }

        static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int free = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return free;
        }
    }
}
