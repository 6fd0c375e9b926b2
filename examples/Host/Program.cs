// The start: plays the engine's part for the game's scripts. It builds the scene named on the
// command line, runs frames in real time and reads typed commands from standard input as they
// come (see Commands.cs and the README). Options: --demo (the headset manager's demo mode) and
// --two-players (the two-headset game mode).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        const float FrameSeconds = 1f / 30f;

        public static int Main(string[] args)
        {
            Scenes.Demo = args.Contains("--demo");
            Scenes.TwoPlayers = args.Contains("--two-players");
            string scene = args.FirstOrDefault(a => !a.StartsWith("--")) ?? "main";
            Scenes.Start(scene);

            var lines = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) lines.Add(line);
                lines.CompleteAdding();
            }) { IsBackground = true }.Start();

            var clock = Stopwatch.StartNew();
            double last = 0, waitUntil = 0;
            while (!Engine.QuitRequested)
            {
                double now = clock.Elapsed.TotalSeconds;
                Engine.Step((float)Math.Min(now - last, 0.1));
                last = now;
                while (now >= waitUntil && lines.TryTake(out string line))
                {
                    Console.WriteLine("> " + line);
                    try { waitUntil = now + Commands.Run(line, Console.Out); }
                    catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
                }
                if (lines.IsCompleted && now >= waitUntil) break;
                Thread.Sleep((int)(FrameSeconds * 1000));
            }
            Engine.Step(FrameSeconds);
            return 0;
        }
    }
}
