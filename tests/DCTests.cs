/*
 * Plays the DC1 table (GameDC) through its buttons: single-seat, row and column stakes at chosen
 * chip values, right-click undo, and the refusals for a group stake over the limit or the balance.
 * Each check compares the on-screen texts with the TestServer's Store, which holds users' balances
 * and past draws. FixedRounds fixes the drawn number and the round length, so the winning seat and
 * the payout are known in advance. Seats are addressed by their two-digit number, which is also
 * the index into game.seatButtons.
 */
using System;
using System.Linq;
using Aptitude;
using DC1;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class DCTests
    {
        /// <summary>
        /// Opens table DC1 for the user and returns its GameDC component.
        /// </summary>
        static GameDC Open(string user) => Play.OpenTable<GameDC>(user, "DC1");

        // Runs the test with 6 s rounds that draw 83 (DC's digits of "483").
        static void FixedRounds(Action test) => Play.WithServer(s => { s.Draw = "483"; s.RoundSeconds = 6; }, test);

        /// <summary>
        /// Returns the stake text of the seat whose number is the index into seatButtons; an empty
        /// string means no stake.
        /// </summary>
        static string Bet(GameDC game, string seat)
        {
            return game.seatButtons[int.Parse(seat)].betTxt.text;
        }

        [Fact]
        public void RowBetWinsTheDrawAndShowsItInTheScoreCard()
        {
            FixedRounds(() =>
            {
                var game = Open("dcuser");
                int balance = int.Parse(game.balanceTxt.text);
                Play.Click("Chip10");
                // Chip10 on row 8 stakes 10 on each of seats 80 to 89, ten seats in all, so in
                // play is 100 and the balance drops by 100. Seat 83 reading 10 is the sign that
                // the stake went through.
                Play.ClickAndWait("RowBtns/8", () => Bet(game, "83") == "10");
                Assert.All(Enumerable.Range(80, 10), n => Assert.Equal("10", Bet(game, n.ToString())));
                Assert.Equal("100", game.inPlayTxt.text);
                Assert.Equal((balance - 100).ToString(), game.balanceTxt.text);

                Play.Until(() => game.winDialog.gameObject.activeSelf, "the win dialog", 600);
                Assert.Equal("83", game.Result.text);
                // Seat 83 wins 10 x 90 = 900, shown in both win texts.
                Assert.Equal("900", game.winDialog.winTxt.text);
                Assert.Equal("900", game.winDialog.winDoubleTxt.text);
                // The balance ends at balance - 100 + 900 = balance + 800, and the server's stored
                // balance must match.
                Assert.Equal((balance + 800).ToString(), game.balanceTxt.text);
                Assert.Equal(balance + 800, TestServer.Instance.Store.Users["dcuser"].Balance);
                Assert.True(game.wheel.powerSpinImg.gameObject.activeSelf);
                Assert.Equal(1, game.wheel.coinPS.playCount);
                Assert.Equal("83", game.highlight.outerHighlight.GetComponentInChildren<Text>().text);

                var last = TestServer.Instance.Store.Draws.Last(d => d.Room == "DC1");
                Assert.Equal("83", last.LuckyNo);
                Assert.Equal("83", game.scoreCard.gamePlayHis[0].text);
                // The score card's time must equal the server's draw time in HH:mm.
                Assert.Equal(last.Time.ToString("HH:mm"), game.scoreCard.spinTime[0].text);
                Assert.Contains("YOU WIN 900", Host.ScreenTexts());
                // Clearing the card clears its times with its numbers.
                game.scoreCard.ClearHistory();
                Assert.Equal(new[] { "", "" }, new[] { game.scoreCard.gamePlayHis[0].text, game.scoreCard.spinTime[0].text });

                // Once the next round opens for bets, the stakes and the in-play total are
                // cleared.
                Play.Until(() => game.messageTxt.text == GameDC.PLACE_BETS, "the next round", 600);
                Assert.Equal("", Bet(game, "83"));
                Assert.Equal("0", game.inPlayTxt.text);
                Assert.Empty(Host.Exceptions);
            });
        }

        [Fact]
        public void GroupUndoTakesOffEachSeatsLastStake()
        {
            var game = Open("dcuser2");
            int balance = int.Parse(game.balanceTxt.text);
            Play.Click("Chip10");
            Play.ClickAndWait("35", () => Bet(game, "35") == "10");
            Play.Click("Chip5");
            // Chip5 on column 5 stakes 5 on each of seats 05 to 95. Seat 35 then holds 10 + 5 =
            // 15, and in play is 10 + 10 x 5 = 60.
            Play.ClickAndWait("ColBtns/5", () => Bet(game, "35") == "15");
            Assert.Equal("5", Bet(game, "95"));
            Assert.Equal("60", game.inPlayTxt.text);

            // A right click on the column takes off only each seat's last stake from that group.
            // Seat 35 drops back to 10 with history [10], seat 95 is emptied, and in play falls to
            // 10.
            Play.ClickAndWait("ColBtns/5", () => Bet(game, "35") == "10", right: true);
            Assert.Equal("", Bet(game, "95"));
            Assert.Equal(new[] { 10 }, game.seatButtons[35].betHistory);
            Assert.Equal("10", game.inPlayTxt.text);
            // The server already holds the reduced stake, so its balance is down by only 10.
            Assert.Equal(balance - 10, TestServer.Instance.Store.Users["dcuser2"].Balance);

            // A right click on seat 35 removes its last 10, bringing the shown balance back to the
            // start.
            Play.ClickAndWait("35", () => Bet(game, "35") == "", right: true);
            Assert.Equal("0", game.inPlayTxt.text);
            Assert.Equal(balance.ToString(), game.balanceTxt.text);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void GroupStakePastTheLimitOrBalanceIsRefused()
        {
            var user = TestServer.Instance.Store.Users["dcuser2"];
            // The group stake limit is set to 20 and the user's balance to 500, both only for the
            // callback.
            Play.WithServer(s => s.DoubleBetLimit = 20, () => Play.WithBalance("dcuser2", 500, () =>
            {
                var game = Open("dcuser2");
                string shown = game.balanceTxt.text;
                double kept = user.Balance;
                var box = game.insuffBalanceBox;

                Play.Click("Chip50");
                // Chip50 on row 2 puts 50 on each seat, which is over the limit of 20 per seat.
                Play.Click("RowBtns/2");
                Assert.True(box.activeSelf);
                Assert.Equal("LIMIT EXCEEDED", box.GetComponentInChildren<Text>().text);
                Assert.Equal(Constants.MAX_LIMIT_REACHED, game.messageTxt.text);
                Assert.Contains("LIMIT EXCEEDED", Host.ScreenTexts());

                Play.Click("Chip100");
                // 100 on each of ten seats needs 1000, more than the balance of 500. The balance
                // message is expected here even though 100 is also over the limit.
                Play.Click("ColBtns/2");
                Assert.Equal("INSUFFICIENT BALANCE", box.GetComponentInChildren<Text>().text);
                Assert.Equal(Constants.NOT_ENOUGH_POINTS, game.messageTxt.text);

                // After a second, no seat holds a stake, and both the shown and the stored balance
                // are unchanged.
                Host.Run(1);
                Assert.All(game.seatButtons, b => Assert.Equal("", b.betTxt.text));
                Assert.Equal(shown, game.balanceTxt.text);
                Assert.Equal(kept, user.Balance);
            }));
        }
    }
}
