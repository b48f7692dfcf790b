using System;
using System.Globalization;
using System.IO;
using Aptitude;
using UnityEngine;

namespace Tests
{
    // Starts each test on a fresh engine with the Player's scenes and prefabs registered.
    public static class Play
    {
        public static System.Collections.Generic.List<string> Log = new System.Collections.Generic.List<string>();

        public static void Fresh()
        {
            Log.Clear();
            UnityEngine.Debug.Sink = l => { lock (Log) Log.Add(l); };
            if (SFSConnect.IsInitialized) SFSConnect.Instance?.OnApplicationQuit();
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Host.Reset();
            PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "tests-playerprefs-" + Guid.NewGuid().ToString("N") + ".json");
            Application.version = "1.0";
            Player.Scenes.Register();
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

        public static void Until(Func<bool> cond, string what, float seconds = 60)
        {
            if (!Host.RunUntil(cond, seconds)) throw new TimeoutException("timed out waiting for " + what + "\n" + string.Join("\n", Host.Exceptions) + "\n" + string.Join("\n", Log));
        }
    }
}
