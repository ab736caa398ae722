using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Starts the game as run/ does, on a fresh save folder, and drives it with run/'s commands.</summary>
    public static class GameRun
    {
        // The test run's save folders, one a boot: each deleted at the next boot, the last when the run ends.
        static readonly string Folders = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

        static GameRun()
        {
            AppDomain.CurrentDomain.ProcessExit += (sender, e) =>
            {
                if (Directory.Exists(Folders))
                    Directory.Delete(Folders, true);
            };
        }

        public static string DataDir { get; private set; }

        public static void Boot(float seconds = 15f)
        {
            Engine.Reset();
            if (Directory.Exists(DataDir))
                Directory.Delete(DataDir, true);
            DataDir = Path.Combine(Folders, Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
            Start(seconds);
        }

        /// <summary>Starts the game again on the same save folder, as a player reopening it.</summary>
        public static void Restart(float seconds = 15f)
        {
            Engine.Reset();
            Start(seconds);
        }

        // A new process: SRDebugger's options (one object for the whole test process) start anew too.
        static void Start(float seconds)
        {
            var fresh = new SROptions();
            foreach (FieldInfo field in typeof(SROptions).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                field.SetValue(SROptions.Current, field.GetValue(fresh));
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
