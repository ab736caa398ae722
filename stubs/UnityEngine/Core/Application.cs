// Stand-in for UnityEngine.Application, UnityEngine.ThreadPriority and UnityEngine.NetworkReachability
// (Unity engine), written from the game's calls.
using System;
using System.IO;

namespace UnityEngine
{
    public enum ThreadPriority
    {
        Low = 0,
        BelowNormal = 1,
        Normal = 2,
        High = 4
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public class Application
    {
        public static int targetFrameRate { get; set; } = -1;

        public static bool isPlaying
        {
            get { return true; }
        }

        /// <summary>
        /// Fixed false here; Unity gives true when running inside the Editor.
        /// </summary>
        public static bool isEditor
        {
            get { return false; }
        }

        // This machine counts as being on its local network.
        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

        // The folder named by GAME_DATA_DIR, else ~/.local/share/RaceManager.
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "RaceManager");
                return Folder(dir);
            }
        }

        public static string temporaryCachePath
        {
            get { return Folder(Path.Combine(persistentDataPath, "Cache")); }
        }

        /// <summary>
        /// Unity's is the game's own data folder; this one is created under persistentDataPath.
        /// </summary>
        public static string dataPath
        {
            get { return Folder(Path.Combine(persistentDataPath, "Data")); }
        }

        public static string streamingAssetsPath
        {
            get { return Folder(Path.Combine(dataPath, "StreamingAssets")); }
        }

        static string Folder(string path)
        {
            Directory.CreateDirectory(path);
            return path;
        }

        // OnApplicationQuit on every live MonoBehaviour, then the loop ends (Engine.HasQuit).
        public static void Quit()
        {
            Engine.Quit();
        }

        /// <summary>
        /// Only prints the URL, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }
    }
}
