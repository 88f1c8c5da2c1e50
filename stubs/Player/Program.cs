// Engine stand-in (not Unity): the player. Loads the start scene, runs the frame loop in real time, executes stdin commands.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace Player
{
    internal static class Program
    {
        private const float FrameSeconds = 1f / 30f;

        private static int Main(string[] args)
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            BlockingCollection<string> commands = new BlockingCollection<string>();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null) commands.Add(line);
                commands.Add("quit");
            }) { IsBackground = true, Name = "stdin" };

            if (!StartScene.Load()) return 1;
            reader.Start();

            Stopwatch clock = Stopwatch.StartNew();
            double last = 0, waitUntil = 0;
            while (true)
            {
                double now = clock.Elapsed.TotalSeconds;
                PlayerLoopStandIn.Tick((float)(now - last));
                last = now;
                if (PlayerLoopStandIn.QuitRequested) break;

                while (now >= waitUntil && commands.TryTake(out string cmd))
                {
                    double wait = Commands.Run(cmd, out bool quit);
                    if (quit) PlayerLoopStandIn.QuitRequested = true;
                    if (wait > 0) waitUntil = clock.Elapsed.TotalSeconds + wait;
                    if (quit) break;
                }
                if (PlayerLoopStandIn.QuitRequested) break;

                // Frames are capped at 30 per second here, whereas a Unity player's frame rate
                // follows Application.targetFrameRate and vsync.
                double sleep = FrameSeconds - (clock.Elapsed.TotalSeconds - now);
                if (sleep > 0) Thread.Sleep(TimeSpan.FromSeconds(sleep));
            }
            PlayerLoopStandIn.Quit();
            Console.Out.Flush();
            return 0;
        }
    }
}
