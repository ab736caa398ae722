// Stand-in for the game's server: starts the UserServer (port and data folder from the arguments or the environment).
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        // GameServer [PORT [DATA_FOLDER]]; else GAME_SERVER_PORT (default 5080) and GAME_SERVER_DATA (unset: memory only).
        public static void Main(string[] args)
        {
            string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "5080";
            string data = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("GAME_SERVER_DATA");
            new UserServer(int.Parse(port), data).Start();
            Console.WriteLine("Game server on http://127.0.0.1:" + port + "/api (GAME_SERVER_URL)");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
