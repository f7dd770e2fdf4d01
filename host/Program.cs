// Stands in for Unity's player: starts the game, then runs frames at 60 Hz in real time and executes
// the commands typed on standard input one by one.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace BattleMedal.Host
{
    public static class Program
    {
        /// <summary>
        /// dotnet run --project host -- [--server URL] [--id DEVICE_ID] [--scene Bot]
        /// </summary>
        public static void Main(string[] args)
        {
            string server = "http://127.0.0.1:3000", id = "player1", scene = null;
            // Arguments are read as flag and value pairs, so an unknown flag skips its value too
            // and a trailing flag without a value is ignored; for example, "--id p2 --scene" sets
            // id to p2 and leaves scene null.
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--server":
                        server = args[i + 1];
                        break;
                    case "--id":
                        id = args[i + 1];
                        break;
                    case "--scene":
                        scene = args[i + 1];
                        break;
                }
            }
            GameHost.Start(server, id, scene);
            var lines = new ConcurrentQueue<string>();
            int ended = 0;
            // Console.ReadLine blocks, so a background thread queues the lines while the main loop
            // keeps running frames.
            var reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    lines.Enqueue(line);
                }
                Interlocked.Exchange(ref ended, 1);
            }) { IsBackground = true };
            reader.Start();
            while (!GameHost.Quit)
            {
                // The end flag is read before the queue is tried, so lines queued before input
                // ended still run before the loop stops.
                bool inputEnded = Volatile.Read(ref ended) == 1;
                if (lines.TryDequeue(out string command))
                {
                    string output = GameHost.Execute(command);
                    if (output.Length > 0)
                    {
                        Console.WriteLine(output);
                    }
                }
                else if (inputEnded)
                {
                    break;
                }
                else
                {
                    // With no command waiting, one frame passes; a command itself advances time
                    // only through its own Run calls, as wait, key and mousebutton do.
                    GameHost.Run(GameHost.FrameTime);
                }
            }
        }
    }
}
