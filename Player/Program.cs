/*
 * Runs the program as a console host. It registers the scenes, loads "Loader", then steps frames
 * on a real-time clock. Between frames it runs text commands read from standard input on a
 * background thread. Commands name objects through Host to click, hover, leave, type into or list
 * what is on screen. A quit command, or the end of input, ends the loop.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

namespace Player
{
    // The start: does the engine's part (scenes, frame loop on the clock, typed input, a text screen).
    public static class Program
    {
        /// <summary>
        /// Shared by the input thread, which adds lines, and the main loop, which takes them
        /// between frames.
        /// </summary>
        static readonly BlockingCollection<string> commands = new BlockingCollection<string>();
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static double last;

        public static int Main(string[] args)
        {
            // Fixes the culture for this thread and for new threads, so number text is written and
            // parsed the same way everywhere.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            // The log path comes from PLAYER_LOG, falling back to "player.log". The writer is
            // wrapped with TextWriter.Synchronized so writes from more than one thread do not
            // interleave, and AutoFlush keeps the file current.
            var log = TextWriter.Synchronized(new StreamWriter(Environment.GetEnvironmentVariable("PLAYER_LOG") ?? "player.log") { AutoFlush = true });
            UnityEngine.Debug.Sink = log.WriteLine;
            Application.version = Environment.GetEnvironmentVariable("APP_VERSION") ?? Application.version;
            Application.productName = Environment.GetEnvironmentVariable("APP_NAME") ?? Application.productName;

            Scenes.Register();
            Host.LoadScene("Loader");
            new Thread(ReadInput) { IsBackground = true }.Start();
            Console.WriteLine("Player started: click NAME, right NAME, hover NAME, exit NAME, type NAME TEXT, wait SECONDS, show, quit");
            while (!Host.QuitRequested)
            {
                Frame();
                // All queued commands run after each frame. Only "quit" returns false, which ends
                // Main at once.
                while (commands.TryTake(out string line))
                    if (!Execute(line)) return 0;
                // A 15 ms pause between iterations; Frame measures the real time passed, whatever
                // the pause.
                Thread.Sleep(15);
            }
            return 0;
        }

        static void ReadInput()
        {
            string line;
            while ((line = Console.ReadLine()) != null) commands.Add(line);
            // When input ends, a final "quit" is queued so the main loop stops.
            commands.Add("quit");
        }

        static void Frame()
        {
            double now = clock.Elapsed.TotalSeconds;
            // The step is the real time since the last frame, capped at 0.1 s. A 2 s stall, for
            // example, advances the game by only 0.1 s.
            Host.Step((float)Math.Min(now - last, 0.1));
            last = now;
        }

        static bool Execute(string line)
        {
            // Splits into at most three words. "type Box hello there" gives "type", "Box" and
            // "hello there", keeping the typed text whole.
            string[] w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return true;
            string verb = w[0].ToLowerInvariant();
            if (verb == "quit") return false;
            if (verb == "show")
            {
                Console.WriteLine("---- screen ----");
                foreach (string t in Host.ScreenTexts()) Console.WriteLine(t);
                Console.WriteLine("----------------");
                return true;
            }
            // "wait 1.5" keeps stepping frames for 1.5 s of clock time, or until quit is
            // requested, before the next command runs.
            if (verb == "wait" && w.Length > 1 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float s))
            {
                double end = clock.Elapsed.TotalSeconds + s;
                while (clock.Elapsed.TotalSeconds < end && !Host.QuitRequested) { Frame(); Thread.Sleep(15); }
                return true;
            }
            // For "type", the name is the second word only. For other verbs it is the rest of the
            // line, so "click Login Btn" looks for "Login Btn". A lone verb leaves the name null,
            // which the next check reports.
            string name = w.Length > 1 ? (verb == "type" ? w[1] : line.Trim().Substring(w[0].Length).Trim()) : null;
            GameObject go = name == null ? null : Host.Find(name);
            if (go == null) { Console.WriteLine("no object named " + name); return true; }
            bool done = verb switch
            {
                "click" => Host.Click(go),
                "right" => Host.Click(go, true),
                "hover" => Host.Enter(go),
                "exit" => Host.Exit(go),
                "type" => Host.Type(go, w.Length > 2 ? w[2] : ""),
                _ => Unknown(line),
            };
            // The Host calls return false when nothing handled the action. Unknown returns true,
            // so an unknown verb prints only its own message.
            if (!done) Console.WriteLine("nothing took " + line);
            return true;
        }

        static bool Unknown(string line)
        {
            Console.WriteLine("unknown command: " + line);
            return true;
        }
    }
}
