/*
 * Drives the client through lobby, login and joining table TC1 on the TestServer, then disturbs
 * the connection and checks which screen appears and whether the open game is closed. The four
 * tests cover a connection dropped by the server, a delayed pong, a lag report fed straight into
 * GameController, and a stopped server followed by RETRY. Each check waits with Play.Until on the
 * screen texts, SFSConnect.IsConnected or the login panel's active state.
 * UIManager.Instance.currentGame being null is the sign that the game was closed.
 */
using Aptitude;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ConnectionTests
    {
        [Fact]
        public void DroppedConnectionClosesTheGameAndReconnects()
        {
            Play.Lobby();
            Play.Login("connuser");
            Play.Join("TC1");
            // The server drops the user, not the client, so the client has to notice the lost
            // connection on its own.
            TestServer.Instance.Drop("connuser");
            Play.Until(() => Host.ScreenTexts().Contains("RECONNECTING..."), "the reconnecting screen");
            Assert.Null(UIManager.Instance.currentGame);
            // Reconnecting takes longer than the other waits, so this wait passes 30 as its last
            // argument.
            Play.Until(() => SFSConnect.IsConnected && UIManager.Instance.loginPanel.gameObject.activeSelf, "the reconnect", 30);
        }

        // The lag monitor pings at login; the pong comes 5.5 s later, while the game's timer runs.
        [Fact]
        public void LagOverFiveSecondsInAGameShowsNetworkError()
        {
            // PongDelayMs is applied through Play.WithServer around the callback, so only this
            // test's pong is slowed.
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
            // Waits until more than 5 s of the round remain, so the countdown is running and the
            // timer text parses as an integer.
            Play.Until(() => UIManager.Instance.gameTimeR > 5, "a running round");
            int before = int.Parse(game.timerTxt.text);
            // A 1500 ms lag adds 2 to the shown seconds, so a timer at 40 should read 42.
            GameController.Instance.OnPingPong(1500);
            Assert.Equal(before + 2, int.Parse(game.timerTxt.text));
            // A second report of the same lag must not add again, so the timer stays at before +
            // 2.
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
            // The server is stopped after login, so every reconnect attempt fails until the retry
            // is spent.
            TestServer.Instance.Stop();
            try
            {
                Play.Until(() => Host.ScreenTexts().Contains("NETWORK ERROR"), "the network error screen");
                Assert.DoesNotContain("RECONNECTING...", Host.ScreenTexts());
                // Lets 10 s pass with the server still down before it comes back.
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
