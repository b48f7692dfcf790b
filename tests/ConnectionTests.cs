using System;
using Aptitude;
using LitJson;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ConnectionTests
    {
        [Fact]
        public void LoginBringsLobbyData()
        {
            Play.Lobby();
            string name = null, balance = null, rooms = null;
            SFSConnect.Instance.onLobbyDataRecieved += (n, b, r, d) => { name = n; balance = b; rooms = r; };
            SFSConnect.Instance.SendLoginRequest("connuser", "pass");
            Play.Until(() => rooms != null, "lobby data");
            Assert.Equal("connuser", name);
            Assert.Equal("TC1,DC1,STW1,RT5,RT6", rooms);
            Assert.True(int.Parse(balance) > 0);
        }

        [Fact]
        public void WrongPasswordGivesLoginError201()
        {
            Play.Lobby();
            string code = null;
            SFSConnect.Instance.onLoginError += (m, c) => code = c;
            SFSConnect.Instance.SendLoginRequest("connuser", "wrong");
            Play.Until(() => code != null, "login error");
            Assert.Equal("201", code);
        }

        // A row of ten two-digit seats sent as one betarr, as the group buttons send it.
        [Fact]
        public void GroupBetMovesBalanceAndInplay()
        {
            Play.Lobby();
            Play.Login("connuser");
            Play.Join("TC1");
            var room = TestServer.Instance.Rooms["TC1"];
            Play.Until(() => room.Phase == GameServer.Phase.Betting && (room.EndAt - DateTime.Now).TotalSeconds > 5, "betting open", 600);
            int before = GameController.Instance.playerBalance, inplay = -1;
            SFSConnect.Instance.onExtensionResponse += (cmd, dt) => { if (cmd == "betarr") inplay = dt.GetInt("inplay"); };
            var seats = new SFSArray();
            for (int i = 0; i < 10; i++)
            {
                var seat = new SFSObject();
                seat.PutText("seat", "1" + i);
                seat.PutInt("bet", 2);
                seats.AddSFSObject(seat);
            }
            var d = new SFSObject();
            d.PutSFSArray("seats", seats);
            d.PutText("group", "R1");
            SFSConnect.Instance.SendExtensionRequest("betarr", d);
            Play.Until(() => inplay >= 0, "betarr reply");
            Assert.Equal(20, inplay);
            Assert.Equal(before - 20, GameController.Instance.playerBalance);
        }

        [Fact]
        public void UnknownPathOrUserGivesAnEmptyPage()
        {
            _ = TestServer.Instance;
            Play.Fresh();
            foreach (string path in new[] { "noSuchPage/index?username=connuser", "gameHistoryREST/index?username=nobody&gameName=TC1&gametype=0&fromDate=0&toDate=0&offset=0" })
            {
                var www = new WWW("http://127.0.0.1:8051/pelrifen/" + path);
                Play.Until(() => www.isDone, path);
                var page = JsonMapper.ToObject(www.text);
                Assert.Equal(0, (int)page["totalCount"]);
                Assert.Equal(0, page["data"].Count);
            }
        }

        [Fact]
        public void DroppedConnectionClosesTheGameAndReconnects()
        {
            Play.Lobby();
            Play.Login("connuser");
            Play.Join("TC1");
            TestServer.Instance.Drop("connuser");
            Play.Until(() => Host.ScreenTexts().Contains("RECONNECTING..."), "the reconnecting screen");
            Assert.Null(UIManager.Instance.currentGame);
            Play.Until(() => SFSConnect.IsConnected && UIManager.Instance.loginPanel.gameObject.activeSelf, "the reconnect", 30);
        }

        // The lag monitor pings at login; the pong comes 5.5 s later, while the game's timer runs.
        [Fact]
        public void LagOverFiveSecondsInAGameShowsNetworkError()
        {
            Play.WithServer(s => s.PongDelayMs = 5500, () =>
            {
                Play.Lobby();
                Play.Login("connuser");
                Play.Join("TC1");
                Play.Until(() => Host.ScreenTexts().Contains("NETWORK ERROR"), "the network error screen", 600);
                Assert.Null(UIManager.Instance.currentGame);
            });
        }

        [Fact]
        public void LagUnderFiveSecondsIsAddedToTheCountdownOnce()
        {
            Play.Lobby();
            Play.Login("connuser");
            var game = Play.Join("TC1");
            Play.Until(() => UIManager.Instance.gameTimeR > 5, "a running round");
            int before = int.Parse(game.timerTxt.text);
            GameController.Instance.OnPingPong(1500);
            Assert.Equal(before + 2, int.Parse(game.timerTxt.text));
            GameController.Instance.OnPingPong(1500);
            Assert.Equal(before + 2, int.Parse(game.timerTxt.text));
        }

        // The server goes away: when the retry is spent, NETWORK ERROR shows alone; with the server
        // back, RETRY (some seconds later) returns to the login with no slow-connection alert.
        [Fact]
        public void NetworkErrorRetryReconnectsWithoutASlowAlert()
        {
            Play.Lobby();
            Play.Login("connuser");
            TestServer.Instance.Stop();
            try
            {
                Play.Until(() => Host.ScreenTexts().Contains("NETWORK ERROR"), "the network error screen");
                Assert.DoesNotContain("RECONNECTING...", Host.ScreenTexts());
                Host.Run(10);
            }
            finally { TestServer.Instance.Start(); }
            Play.Click("RetryBtn");
            Play.Until(() => SFSConnect.IsConnected && UIManager.Instance.loginPanel.gameObject.activeSelf, "the login screen");
            Assert.DoesNotContain("NETWORK ERROR", Host.ScreenTexts());
            Assert.DoesNotContain(Constants.SLOW_CONNECTION, Host.ScreenTexts());
        }
    }
}
