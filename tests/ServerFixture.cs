using System;
using GameServer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // One server stand-in for the whole test run: its ports are the ones the code names.
    public static class TestServer
    {
        static Server server;

        public static Server Instance
        {
            get
            {
                if (server == null)
                {
                    Environment.SetEnvironmentVariable("SERVER_HOST", "127.0.0.1");
                    Environment.SetEnvironmentVariable("DOWNLOAD_HOST", "127.0.0.1:8051");
                    GameSettings.Instance = new GameSettings();
                    server = new Server(new GameServer.Settings());
                    server.Start();
                }
                return server;
            }
        }
    }
}
