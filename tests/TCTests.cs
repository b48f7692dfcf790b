/*
 * Tests the TC1 table, whose single, double and triple grids take stakes on seats one at a time or
 * on ten seats at once through row and column buttons. Tables open through Play.OpenTable with the
 * shared server. The tests cover a round with the fixed draw 483 followed by a rebet, the
 * stopped-game screen, stakes refused before anything is sent, and undo on a column group. Group
 * buttons are hovered before they are clicked, and seat stakes are read from the game's
 * seatBetDict and each ButtonTC's betHistory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TC1;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class TCTests
    {
        /// <summary>
        /// Play.OpenTable logs in, joins TC1 and waits for an open table.
        /// </summary>
        static Game Open(string user) => Play.OpenTable<Game>(user, "TC1");

        // A group button is hovered before it is clicked, as a pointer does.
        static void ClickGroup(string name, Func<bool> replied, bool right = false)
        {
            // The hover comes before the click, so the button sees the pointer enter first, as it
            // would with a real pointer.
            Assert.True(Host.Enter(Host.Find(name)), "hover " + name);
            Play.Click(name, right);
            Play.Until(replied, "the reply to " + name);
        }

        /// <summary>
        /// The first child's Text, where boxes such as the insufficient-balance box keep their
        /// label.
        /// </summary>
        static string Txt(GameObject go) { return go.transform.GetChild(0).GetComponent<Text>().text; }

        [Fact]
        public void RowBetPlaysARoundAndRebetsInTheNext()
        {
            Play.WithServer(s => { s.Draw = "483"; s.PowerSpin = "1"; s.RoundSeconds = 8; }, () =>
            {
                var game = Open("tcuser");
                var user = TestServer.Instance.Store.Users["tcuser"];
                int balance = int.Parse(game.balanceTxt.text);

                Play.Click("Chip10");
                // Row button 8 of the double grid stakes on all ten seats 80 to 89.
                ClickGroup("DoubleGrid/RowBtns/8", () => game.seatBetDict.Count == 10);
                Assert.Equal(Enumerable.Range(80, 10).Select(n => n.ToString()), game.seatBetDict.Keys.OrderBy(k => k));
                // Ten stakes of 10 take 100 from the balance, on screen and on the server.
                Assert.Equal((balance - 100).ToString(), game.balanceTxt.text);
                Assert.Equal("100", game.inPlayTxt.text);
                Assert.Equal(balance - 100, user.Balance);
                // Cell 83, one of the row's seats, shows the single 10 staked on it.
                var seat = Host.Find("DoubleGrid/Cells/83").GetComponent<ButtonTC>();
                Assert.Equal(new List<int> { 10 }, seat.betHistory);
                Assert.Equal("10", seat.betTxt.text);

                Play.Until(() => game.winDialog.gameObject.activeSelf, "the win dialog", 600);
                Assert.Equal("483", game.Result.text);
                for (int i = 0; i < 3; i++)
                    Assert.Equal((("483"[i] - '0') * 36f), game.wheels[i].transform.eulerAngles.z, 2);
                Assert.True(game.wheel.powerSpinImg.gameObject.activeSelf);
                Assert.Equal("483", Txt(game.highlight.outerHighlight));
                // All 900 comes from the double grid, where 83 won; the single and triple parts
                // are 0.
                Assert.Equal(new[] { "900", "0", "900", "0" },
                    new[] { game.winDialog.winTxt.text, game.winDialog.winSingleTxt.text, game.winDialog.winDoubleTxt.text, game.winDialog.winTripleTxt.text });
                Assert.Equal(1, game.wheel.coinPS.playCount);
                // The 900 won less the 100 staked gives 800 over the starting balance.
                Assert.Equal((balance + 800).ToString(), game.balanceTxt.text);
                Assert.Equal(balance + 800, user.Balance);
                var last = TestServer.Instance.Store.Draws.Last(d => d.Room == "TC1");
                var row = game.scoreCard.gamehistoryObjs[0];
                // The history row shows the draw with its last two digits and its last digit.
                Assert.Equal(new[] { "483", "83", "3" }, Enumerable.Range(0, 3).Select(i => row.GetChild(i).GetComponent<Text>().text));
                Assert.Equal(last.Time.ToString("HH:mm"), game.scoreCard.drawTimeTxt[0].text);
                Assert.Contains("YOU WIN 900", Host.ScreenTexts());

                // The next round clears the stakes, seat histories and in-play total.
                Play.Until(() => game.messageTxt.text == Game.PLACE_BETS, "the next round", 600);
                Assert.Empty(game.seatBetDict);
                Assert.Empty(seat.betHistory);
                Assert.Equal("", seat.betTxt.text);
                Assert.Equal("0", game.inPlayTxt.text);

                // REBET stakes the last round's bets again.
                Play.ClickAndWait("RebetBtn", () => game.seatBetDict.Count == 10);
                Assert.Equal(new List<int> { 10 }, seat.betHistory);
                Assert.Equal("100", game.inPlayTxt.text);
                // The rebet takes another 100: 800 minus 100 gives 700 over the starting balance.
                Assert.Equal(balance + 700, user.Balance);
                Assert.Empty(Host.Exceptions);
            });
        }

        [Fact]
        public void StoppedGameShowsTheStoppedScreen()
        {
            // No wait for an open table here: the game is stopped right after the join.
            Play.Lobby();
            Play.Login("tcuser2");
            Play.Join("TC1");
            TestServer.Instance.StopGame("TC1");
            Play.Until(() => Host.ScreenTexts().Contains("GAME STOPPED"), "the stopped screen");
            // The stopped screen comes with no current game.
            Assert.Null(Aptitude.UIManager.Instance.currentGame);
        }

        [Fact]
        public void StakePastBalanceOrLimitSendsNothing()
        {
            var game = Open("tcuser2");
            var user = TestServer.Instance.Store.Users["tcuser2"];
            double balance = user.Balance;
            // The in-play total before the refused stakes, which must not change.
            int inPlay = int.Parse(game.inPlayTxt.text);

            // A table without the chip highlight: the selected chip stays large when the pointer leaves it.
            game.betChipsController.showHighlight = false;
            // A 5000 chip stakes 50000 on a row of ten, more than the balance, so the row is
            // refused.
            Play.Click("Chip5000");
            Assert.True(Host.Enter(Host.Find("DoubleGrid/RowBtns/3")));
            // 1.2 is the enlarged scale of the selected chip.
            Assert.Equal(1.2f, Host.Find("Chip5000").transform.localScale.x);
            Play.Click("DoubleGrid/RowBtns/3");
            Assert.True(game.insuffBalanceBox.activeSelf);
            Assert.Equal("INSUFFICIENT BALANCE", Txt(game.insuffBalanceBox));
            Assert.Equal("INSUFFICIENT BALANCE", game.messageTxt.text);

            // A single 5000 stake on one seat is refused for the limit rather than the balance.
            Play.Click("SingleGrid/4");
            Assert.Equal("LIMIT EXCEEDED", game.messageTxt.text);

            // A triple line pressed without the pointer on it (a keyboard submit) after a double line
            // was hovered: its own box, the one left of the triple grid, shows the refusal.
            Assert.True(Host.Enter(Host.Find("DoubleGrid/RowBtns/5")));
            // Invoking onClick directly skips the hover, so no pointer is over the triple line.
            Host.Find("TripleGrid/Panels/Panel0/ColBtns/3").GetComponent<Button>().onClick.Invoke();
            Assert.True(game.insuffBalanceBoxR.activeSelf);
            Assert.False(game.insuffBalanceBox.activeSelf);

            // Five seconds of running with no "cmd - bet" line in the log show that none of the
            // refusals reached the server.
            Host.Run(5);
            Assert.DoesNotContain(Play.Log, l => l.Contains("cmd - bet"));
            Assert.Empty(game.seatBetDict);
            Assert.Equal(inPlay.ToString(), game.inPlayTxt.text);
            Assert.Equal(balance, user.Balance);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void GroupUndoReturnsTheLastStakes()
        {
            var game = Open("tcuser2");
            var user = TestServer.Instance.Store.Users["tcuser2"];
            int balance = int.Parse(game.balanceTxt.text);
            string col = "TripleGrid/Panels/Panel2/ColBtns/3";
            // Column 3 of panel 2 covers seats 203, 213 and so on up to 293.
            var seats = Enumerable.Range(0, 10).Select(i => (203 + i * 10).ToString()).ToList();

            // The tab shows panel 2, whose column button is clicked next.
            Play.Click("TripleGrid/Tabs/Tab2");
            Assert.True(Host.Find("TripleGrid/Panels/Panel2").activeSelf);
            Play.Click("Chip10");
            ClickGroup(col, () => game.seatBetDict.Count == 10);
            // A second click on the same column adds 10 more to each of its ten seats, making 20
            // each.
            ClickGroup(col, () => seats.All(x => game.seatBetDict[x] == 20));
            // Ten seats at 20 each make 200.
            Assert.Equal("200", Game.totalPlayInfoUI.transform.Find("WinTxt").GetComponent<Text>().text);

            // A right click undoes the column's last stake on all ten seats, back to 10 each.
            ClickGroup(col, () => seats.All(x => game.seatBetDict[x] == 10), right: true);
            // Seat 293's history keeps only the first 10.
            Assert.Equal(new List<int> { 10 }, Host.Find("InnerFrame/293").GetComponent<ButtonTC>().betHistory);
            Assert.Equal((balance - 100).ToString(), game.balanceTxt.text);
            Assert.Equal("100", game.inPlayTxt.text);
            Assert.Equal(balance - 100, user.Balance);
            Assert.Empty(Host.Exceptions);
        }
    }
}
