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
            new Thread(() => { while (Console.In.ReadLine() != null) { } done.Set(); }) { IsBackground = true }.Start();
            done.Wait();
            server.Stop();
        }
    }
}
