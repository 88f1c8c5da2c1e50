// Game server stand-in: entry — reads assets/server/server.json and world.json, serves HTTP and the game socket on 127.0.0.1.
using System;
using System.IO;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        /// <summary>Args: [assets folder]; by default the first assets/ found walking up from here.</summary>
        public static int Main(string[] args)
        {
            string assets = args.Length > 0 ? args[0] : FindAssets();
            if (assets == null)
            {
                Console.Error.WriteLine("no assets/ folder found");
                return 1;
            }
            var ports = JsonSerializer.Deserialize<Ports>(File.ReadAllText(Path.Combine(assets, "server", "server.json")), World.Json);
            World world = World.Load(Path.Combine(assets, "server", "world.json"));
            var http = new HttpServer(ports.HttpPort, ports.GamePort, Path.Combine(assets, "cdn"), world);
            var game = new GameSocketServer(ports.GamePort, world);
            http.Start();
            game.Start();
            Console.WriteLine($"GameServer: http://127.0.0.1:{ports.HttpPort}/ game 127.0.0.1:{ports.GamePort}");
            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
            stop.Wait();
            game.Stop();
            http.Stop();
            return 0;
        }

        private static string FindAssets()
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    if (Directory.Exists(Path.Combine(dir.FullName, "assets", "server")))
                    {
                        return Path.Combine(dir.FullName, "assets");
                    }
                }
            }
            return null;
        }

        private class Ports
        {
            public int HttpPort;
            public int GamePort;
        }
    }
}
