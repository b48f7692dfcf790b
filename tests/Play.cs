using System;
using System.Globalization;
using System.IO;
using Aptitude;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Starts each test on a fresh engine with the Player's scenes and prefabs registered.
    public static class Play
    {
        public static System.Collections.Generic.List<string> Log = new System.Collections.Generic.List<string>();

        public static void Fresh()
        {
            _ = TestServer.Instance; // also points the code's addresses at this machine
            Log.Clear();
            UnityEngine.Debug.Sink = l => { lock (Log) Log.Add(l); };
            Quit();
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Host.Reset();
            PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "tests-playerprefs-" + Guid.NewGuid().ToString("N") + ".json");
            Application.version = "1.0";
            Player.Scenes.Register();
        }

        // Closes the previous test's connection and waits until the server, on its own thread, has dropped
        // that session (and given its stakes back).
        static void Quit()
        {
            if (SFSConnect.IsInitialized) SFSConnect.Instance?.OnApplicationQuit();
            Assert.True(System.Threading.SpinWait.SpinUntil(() => !TestServer.Instance.AnyLoggedIn(), 10000), "the previous session closed");
        }

        // The Lobby scene with the asset loader that the Loader scene leaves behind, connected.
        public static void Lobby()
        {
            var server = TestServer.Instance;
            Fresh();
            Host.Build(() => Player.LoaderScene.AssetLoaderObject());
            Host.Step(0.02f);
            Host.LoadScene("Lobby");
            Until(() => SFSConnect.IsConnected, "connect");
        }

        // Logs in (the Lobby scene must be up) and waits for the lobby data.
        public static void Login(string user, string password = null)
        {
            SFSConnect.Instance.SendLoginRequest(user, password ?? "pass");
            Until(() => GameController.Instance.userName == user, "login of " + user);
        }

        // Joins a game room and waits until its screen got init.
        public static BaseGame Join(string room, bool print = false)
        {
            UIManager.Instance.deviceType = print ? GameUtil.GameDeviceType.PRINT : GameUtil.GameDeviceType.NORMAL;
            SFSConnect.Instance.JoinRoom(room, print, 0);
            Until(() => UIManager.Instance.currentGame != null, "join " + room);
            return UIManager.Instance.currentGame;
        }

        // Logs in, joins the room and waits until its table is open with at least 5 s to go.
        public static T OpenTable<T>(string user, string room) where T : BaseGame
        {
            Lobby();
            Login(user);
            var game = Assert.IsType<T>(Join(room));
            UntilOpen(game, room);
            return game;
        }

        // Waits until the game's table is open with 10 s to go, or three quarters of a short round.
        public static void UntilOpen(BaseGame game, string room)
        {
            var server = TestServer.Instance.Rooms[room];
            double toGo = Math.Min(10, TestServer.Instance.Settings.RoundSeconds * 0.75);
            Until(() => game.messageTxt.text == BaseGame.PLACE_BETS && int.Parse(game.timerTxt.text) >= 5
                && server.Phase == GameServer.Phase.Betting && (server.EndAt - DateTime.Now).TotalSeconds >= toGo, "an open table", 600);
        }

        // Runs the test with the shared server's settings changed by set; puts every setting back after.
        public static void WithServer(Action<GameServer.Settings> set, Action test)
        {
            var s = TestServer.Instance.Settings;
            var fields = typeof(GameServer.Settings).GetFields();
            var saved = Array.ConvertAll(fields, f => f.GetValue(s));
            try { set(s); test(); }
            finally { for (int i = 0; i < fields.Length; i++) fields[i].SetValue(s, saved[i]); }
        }

        // Closes the previous test's session, runs the test with the user's balance on the server set; puts the old balance back after.
        public static void WithBalance(string user, double balance, Action test)
        {
            var store = TestServer.Instance.Store;
            Quit();
            double saved;
            lock (store.Lock) { saved = store.Users[user].Balance; store.Users[user].Balance = balance; }
            try { test(); }
            finally { lock (store.Lock) store.Users[user].Balance = saved; }
        }

        public static void Click(string name, bool right = false)
        {
            Assert.True(Host.Click(Host.Find(name), right), "click " + name);
        }

        public static void ClickAndWait(string name, Func<bool> cond, bool right = false)
        {
            Click(name, right);
            Until(cond, "the reply to " + name);
        }

        public static void Until(Func<bool> cond, string what, float seconds = 60)
        {
            if (!Host.RunUntil(cond, seconds)) throw new TimeoutException("timed out waiting for " + what + "\n" + string.Join("\n", Host.Exceptions) + "\n" + string.Join("\n", Log));
        }
    }
}
