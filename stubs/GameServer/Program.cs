// Stand-in for the game's servers (not the real server): starts the SmartFox side (127.0.0.1:9941) and the HTTP side
// (8051), then runs until Ctrl+C or the end of standard input.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main()
        {
            var server = new Server(new Settings());
            server.Start();
            Console.WriteLine("GameServer: zone " + server.Settings.Zone + " on " + server.Settings.Host + ":" + server.Settings.SfsPort +
                              ", round " + server.Settings.RoundSeconds + " s, " + server.Store.Users.Count + " users");
            var done = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
            // "adjust NAME POINTS" / "transfer NAME POINTS" move a logged-in user's points; "stop ROOM" stops a game.
            new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null)
                {
                    string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    if (w.Length == 3 && (w[0] == "adjust" || w[0] == "transfer") && int.TryParse(w[2], out int points))
                        server.MovePoints(w[1], w[0] + "_points", points);
                    if (w.Length == 2 && w[0] == "stop") server.StopGame(w[1]);
                }
                done.Set();
            }) { IsBackground = true }.Start();
            done.Wait();
            server.Stop();
        }
    }
}
