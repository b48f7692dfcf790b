/*
 * Tests the roulette rooms RT5 and RT6 through the game screen: a fixed draw paying a straight bet
 * and group bets, the PowerSpin win dialog, undo by right click, limit and balance refusals, and
 * clear. Open sets the shared server's round length directly, so each test wraps its body in
 * Play.WithServer, which restores every setting afterwards even when its setter does nothing.
 * Stakes are read from the chip marker under each seat, and balances are checked both on screen
 * and in the server's store, read under the store's lock.
 */
using System;
using System.Linq;
using Aptitude;
using EuropeanRoulette2;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class RouletteTests
    {
        // Lobby, login, join the room; with 8 s rounds waits for a fresh round to bet in.
        static GameR Open(string user, string room)
        {
            // Unlike Play.OpenTable, this does not wait for an open table; it waits for a fresh
            // round instead.
            Play.Lobby();
            Play.Login(user);
            var game = (GameR)Play.Join(room);
            // Set after the join, so it applies to the rounds the server starts from now on.
            TestServer.Instance.Settings.RoundSeconds = 8;
            // Only a reset logged after this point counts, which ensures the round used for
            // betting started under the 8 s setting.
            int resets = Count("cmd - reset");
            Play.Until(() => Count("cmd - reset") > resets, "a new round", 400);
            return game;
        }

        /// <summary>
        /// Play.Log is filled under its own lock by the Debug sink, so it is read under the same
        /// lock.
        /// </summary>
        static int Count(string line) { lock (Play.Log) return Play.Log.Count(l => l.Contains(line)); }

        // The stake shown on a seat's marker, or null without one.
        static string Stake(string seat)
        {
            // A seat with no stake has no Bet/Chip/Amount child, and Host.Find then returns null.
            var amount = Host.Find(seat + "/Bet/Chip/Amount");
            return amount == null ? null : amount.GetComponent<Text>().text;
        }

        /// <summary>
        /// Reads the balance as the server holds it, under the store's lock.
        /// </summary>
        static double ServerBalance(string user) { lock (TestServer.Instance.Store.Lock) return TestServer.Instance.Store.Users[user].Balance; }

        [Fact]
        public void RoundPaysTheStraightAndGroupBetsAndShowsNumberWinAndHistory()
        {
            Play.WithServer(s => s.Draw = "483", () =>   // roulette draws 483 mod 37 = 2, black
            {
                var game = Open("rtuser", "RT5");
                int before = int.Parse(game.balanceTxt.text);

                // Each click stakes 10, as the marker checks below show.
                Play.Click("Numbers/2");
                Play.Click("Groups/EVEN");
                Play.Click("Groups/RED");
                Play.Until(() => game.inPlayTxt.text == "30", "the stakes", 100);
                Assert.Equal("10", Stake("Numbers/2"));
                Assert.Equal("10", Stake("Groups/EVEN"));
                Assert.Equal("10", Stake("Groups/RED"));
                // The balance drops by the 30 staked as soon as the stakes are shown.
                Assert.Equal((before - 30).ToString(), game.balanceTxt.text);

                Play.Until(() => game.winPanel.activeSelf, "the win", 400);
                var screen = Host.ScreenTexts();
                Assert.Equal("2 BLACK", game.resultTxt.text);
                Assert.Equal("380", game.winTxt.text);   // 10 x 36 on 2, 10 x 2 on EVEN, RED lost
                Assert.Contains("YOU WIN", screen);
                Assert.Equal("2", game.historyTxts[0].text);
                // The 380 won less the 30 staked gives 350 over the starting balance.
                Assert.Equal((before + 350).ToString(), game.balanceTxt.text);
                Assert.Equal(before + 350, ServerBalance("rtuser"));
                var played = game.audioManager.effectsAudioSource.played;
                // numberClips is indexed by the drawn number, so index 2 is the clip for 2.
                Assert.Contains(game.audioManager.numberClips[2], played);
                Assert.Contains(game.audioManager.black, played);
                // The wheel stopped with pocket 2 (the 7th of the wheel) at the top, the ball in it.
                Assert.Equal(360 - 6 * 360 / 37f, game.wheel.localEulerAngles.z, 1);
                Assert.Equal(new Vector3(0, game.ballPocket, 0), game.ball.transform.localPosition);

                // The round's details list its three group bets one under another.
                Play.Click("InfoBtn");
                // Row "0H" appears only after the round's history has loaded.
                Play.Until(() => Host.Find("InfoPanelNormal/HistoryTab/HistoryList/Viewport/Content/0H") != null, "the history row", 300);
                Play.Click("InfoPanelNormal/HistoryTab/HistoryList/Viewport/Content/0H");
                Play.Click("InfoPanelNormal/HistoryTab/DetailsBtn");
                var rows = Host.Find("InfoPanelNormal/BetDetailsTab/DetailsList/Viewport/Content").transform.Cast<Transform>().ToList();
                Assert.Equal(new[] { "2D", "EVEND", "REDD" }, rows.Select(r => r.name).OrderBy(n => n));
                // Three distinct y positions show that the rows are stacked and not drawn over one
                // another.
                Assert.Equal(3, rows.Select(r => r.localPosition.y).Distinct().Count());
                Assert.Empty(Host.Exceptions);
            });
        }

        [Fact]
        public void PowerSpinWinShowsTheMultiplierDialog()
        {
            Play.WithServer(s => { s.Draw = "483"; s.PowerSpin = "2"; }, () =>
            {
                var game = Open("rtuser2", "RT6");
                Play.Click("Groups/COL2");
                Play.Until(() => game.inPlayTxt.text == "10", "the stake", 100);

                Play.Until(() => game.winDialog.gameObject.activeSelf, "the win dialog", 400);
                Assert.Equal("30", game.winDialog.winAmout.text);         // 10 x 3 on COL2
                Assert.Equal("30", game.winDialog.jackpotAmount.text);
                Assert.Equal("60", game.winDialog.totalWinAmout.text);    // x 2
                // Sprite names tie the dialog image to the power spin multiplier.
                Assert.Equal("PowerSpin2", game.winDialog.powerSpinImage.sprite.name);
                Assert.Equal("2X", game.powerSpinTxt.text);
                Assert.True(game.bonusSlot.gameObject.activeSelf);
                // With the dialog shown, the plain win panel stays hidden.
                Assert.False(game.winPanel.activeSelf);
                Assert.Empty(Host.Exceptions);
            });
        }

        [Fact]
        public void UndoGivesTheLastStakeBackOnNumbersAndGroups()
        {
            // The empty setter is still needed, because WithServer puts back the RoundSeconds that
            // Open changes.
            Play.WithServer(s => { }, () =>
            {
                var game = Open("rtuser2", "RT6");
                int before = int.Parse(game.balanceTxt.text);
                Play.Click("Numbers/17");
                Play.Until(() => Stake("Numbers/17") == "10", "the first stake", 100);
                // Double turns the 10 on 17 into 20.
                Play.Click("DoubleBtn");
                Play.Until(() => Stake("Numbers/17") == "20", "the doubled stake", 100);
                Play.Click("Groups/ODD");
                // 20 on 17 plus 10 on ODD makes 30 in play.
                Play.Until(() => game.inPlayTxt.text == "30", "the group stake", 100);

                // A right click on the seat undoes its last stake, the doubling, leaving 10.
                Play.Click("Numbers/17", true);
                Play.Until(() => Stake("Numbers/17") == "10", "the undo on 17", 100);
                Play.Click("Groups/ODD/Bet", true);   // on the marker: the group takes it
                Play.Until(() => Stake("Groups/ODD") == null, "the undo on ODD", 100);

                // Only the first 10 on 17 is still staked, and both the screen and the server have
                // given the rest back.
                Assert.Equal("10", game.inPlayTxt.text);
                Assert.Equal((before - 10).ToString(), game.balanceTxt.text);
                Assert.Equal(before - 10, ServerBalance("rtuser2"));

                // A further undo removes the first stake, and all of the balance comes back.
                Play.Click("Numbers/17", true);
                Play.Until(() => Stake("Numbers/17") == null, "the last undo on 17", 100);
                Assert.Equal("0", game.inPlayTxt.text);
                Assert.Equal(before.ToString(), game.balanceTxt.text);
                Assert.Empty(Host.Exceptions);
            });
        }

        [Fact]
        public void LimitAndBalanceErrorsAreShownAndClearGivesAllBack()
        {
            // The user has 1500 for this test; WithBalance restores the server's old value
            // afterwards.
            Play.WithServer(s => { }, () => Play.WithBalance("rtuser2", 1500, () =>
            {
                var game = Open("rtuser2", "RT6");
                Play.Click("Chips/Chip500");
                Play.Click("Numbers/1");
                // 500 is on 1 before the second click, so the second stake doubles it.
                Play.Until(() => Stake("Numbers/1") == "500", "the first stake", 100);
                Play.Click("Numbers/1");
                Play.Until(() => Stake("Numbers/1") == "1000", "the second stake", 100);
                // The third 500 on the same number is refused at once, with no waiting for the
                // server.
                Play.Click("Numbers/1");
                Assert.Equal(Constants.MAX_LIMIT_REACHED, game.messageTxt.text);

                Play.Click("Numbers/2");
                // 1000 on 1 and 500 on 2 use up all 1500.
                Play.Until(() => game.balanceTxt.text == "0", "the last 500", 100);
                Play.Click("Numbers/3");
                // With a balance of 0, any further stake is refused locally.
                Assert.Equal(Constants.NOT_ENOUGH_POINTS, game.messageTxt.text);
                // One second of running shows that the refused click sent nothing that later took
                // effect.
                Host.Run(1);
                Assert.Null(Stake("Numbers/3"));
                Assert.Equal("1000", Stake("Numbers/1"));
                Assert.Equal(0, ServerBalance("rtuser2"));

                // Clear gives every stake back, on screen and on the server.
                Play.Click("ClearBtn");
                Play.Until(() => game.inPlayTxt.text == "0", "the clear", 100);
                Assert.Null(Stake("Numbers/1"));
                Assert.Null(Stake("Numbers/2"));
                Assert.Equal("1500", game.balanceTxt.text);
                Assert.Equal(1500, ServerBalance("rtuser2"));
            }));
        }
    }
}
