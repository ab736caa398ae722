using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Starts the game as run/ does, on a fresh save folder, and drives it with run/'s commands.</summary>
    public static class GameRun
    {
        public static string DataDir { get; private set; }

        public static void Boot(float seconds = 15f)
        {
            Engine.Reset();
            DataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
            Scenes.Boot();
            Engine.Run(seconds);
        }

        /// <summary>Starts the game again on the same save folder, as a player reopening it.</summary>
        public static void Restart(float seconds = 15f)
        {
            Engine.Reset();
            Scenes.Boot();
            Engine.Run(seconds);
        }

        /// <summary>Runs the game a second at a time until that screen shows, at most maxSeconds
        /// (a race's length follows the simulation), answering any race decision the simulation
        /// raises on the way with its second option (stay out, slow down), as a player would.</summary>
        public static void WaitForScreen(MellaNo.GameScreens screen, int maxSeconds = 300)
        {
            for (int i = 0; i < maxSeconds && MellaNo.ScreenManager.Instance.CurrentScreenType != screen; i++)
            {
                if (MellaNo.ScreenManager.Instance.CurrentModal is DecisionTimeDriver)
                    Do("call DecisionTimeDriver DecisionTimeDriver.OnClickOption DecisionTimeDriver/options/buttonDecisionPrefab(Clone)[1]");
                Do("wait 1");
            }
        }

        public static string Do(string command)
        {
            return Commands.Do(command);
        }
    }
}
