using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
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

        public ShareTests()
        {
            Environment.SetEnvironmentVariable("GAME_SOCIAL_USER_ID", "fb-1001");
            Environment.SetEnvironmentVariable("GAME_SOCIAL_NICKNAME", "Ann");
        }

        public void Dispose()
        {
            foreach (string name in new[] { "GAME_SERVER_URL", "GAME_SOCIAL_USER_ID", "GAME_SOCIAL_NICKNAME" })
                Environment.SetEnvironmentVariable(name, null);
            if (Directory.Exists(serverData))
                Directory.Delete(serverData, true);
        }

        [Fact]
        public void SwitchingShareOnRegistersTheUserOnFirstUseAndFindsItOnTheSecond()
        {
            UserServer server = StartServer();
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

        [Fact]
        public void WithNoServerAnsweringTheSwitchStaysOnAndTheLoadingScreenCloses()
        {
            // Nothing listens on a port that was free a moment ago.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port + "/api");
            GameRun.Boot();
            SwitchFacebookOn();
            Assert.Null(PlayerPref("userver_id"));
        }

        // Opens Settings from the title screen, clicks the Facebook switch and runs a simulated second,
        // as a scripted run does: the frames wait for the server's replies (which come in real time).
        static void SwitchFacebookOn()
        {
            GameRun.Do("call ScreenManager/_canvasRoot/StartAppMenu StartAppMenu.OnClickSettingsBtn");
            Engine.Run(1f);
            Assert.Contains("facebook [SwitchButton]\n    _offState", GameRun.Do("tree " + SettingsPath));
            GameRun.Do("call " + SettingsPath + " Settings.OnClickShare " + SettingsPath + "/facebook");
            GameRun.Do("wait 1");
            string tree = GameRun.Do("tree ScreenManager/_overUICanvas");
            Assert.DoesNotContain("LoadingScreen", tree);
            Assert.Contains("facebook [SwitchButton]\n    _onState", GameRun.Do("tree " + SettingsPath));
        }

        static string PlayerPref(string key)
        {
            string file = Path.Combine(GameRun.DataDir, "prefs.json");
            return File.Exists(file) ? (string)JsonNode.Parse(File.ReadAllText(file))[key] : null;
        }

        // The server on a port free a moment ago (HttpListener can't take port 0): another one when it
        // was taken in between. The game is pointed at it.
        UserServer StartServer()
        {
            for (int attempt = 1; ; attempt++)
            {
                TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                UserServer server = new UserServer(port, serverData);
                try
                {
                    server.Start();
                }
                catch (HttpListenerException) when (attempt < 5)
                {
                    continue;
                }
                Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port + "/api");
                return server;
            }
        }
    }
}
