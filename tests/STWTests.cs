/*
 * Tests the STW1 wheel table: a fixed draw that spins to 3 and pays a stake, the power spin dialog
 * and badge, the undo, double, random and clear buttons, a held reset meeting a stop_betting, and
 * stakes refused for balance or limit. Tables open through Play.OpenTable, which logs in, joins
 * and waits for an open table with time to go. FixedRounds pins the draw, power spin and round
 * length and restores them afterwards. One test feeds round replies to UIManager by hand, with a
 * long round so that the server's own replies stay out of the way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aptitude;
using GameUtil;
using STW1;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class STWTests
    {
        /// <summary>
        /// Fails unless the joined game is a GameSpinPrint.
        /// </summary>
        static GameSpinPrint Open(string user) => Play.OpenTable<GameSpinPrint>(user, "STW1");

        // Runs the test with 6 s rounds that draw 3 (STW's digit of "483") with the given power spin.
        static void FixedRounds(string powerSpin, Action test) =>
            Play.WithServer(s => { s.Draw = "483"; s.PowerSpin = powerSpin; s.RoundSeconds = 6; }, test);

        // Stakes 10 on 3 and waits for the result's win dialog.
        static void WinOnThree(GameSpinPrint game)
        {
            // The chip is selected first; a seat click stakes the selected chip.
            Play.Click("Chip10");
            Play.ClickAndWait("Seat3", () => game.seatBetTxts[3].text == "10");
            // Up to 600 s, because the stake may land early in a round.
            Play.Until(() => game.winDialog.gameObject.activeSelf, "the win dialog", 600);
        }

        [Fact]
        public void RoundSpinsToTheDrawAndPaysTheWin()
        {
            FixedRounds("1", () =>
            {
                var game = Open("stwuser");
                // The balance shown before any stake, which later amounts are checked against.
                int balance = int.Parse(game.balanceTxt.text);
                Play.Click("Chip10");
                Play.ClickAndWait("Seat3", () => game.seatBetTxts[3].text == "10");
                // The stake is taken from the balance as soon as the seat shows it.
                Assert.Equal((balance - 10).ToString(), game.balanceTxt.text);
                Assert.Equal("10", game.inPlayTxt.text);

                // The centre's first child is active only while its clip plays, so waiting for it
                // to turn on and then off spans the spin.
                var inner = game.wheel.centerWheel.transform.GetChild(0).gameObject;
                Play.Until(() => inner.activeSelf, "the centre's spin", 600);
                Play.Until(() => !inner.activeSelf, "the end of the centre's clip", 100);
                Play.Until(() => game.winDialog.gameObject.activeSelf, "the win dialog", 100);
                Assert.Equal("3", game.Result.text);
                // The wheel comes to rest at the draw's item times 36 degrees, checked to two
                // decimals.
                Assert.Equal(game.spinWheel.gameItemNumber[3] * 36f, game.spinWheel.transform.eulerAngles.z, 2);
                Assert.True(game.highlight.HighLightBG.activeSelf);
                // The coin particles played once, for the single win.
                Assert.Equal(1, game.wheel.coinPS.playCount);
                Assert.Equal("90", game.winDialog.winTxt.text);
                // The 90 won less the 10 staked gives 80 over the starting balance.
                Assert.Equal((balance + 80).ToString(), game.balanceTxt.text);
                Assert.Equal(balance + 80, TestServer.Instance.Store.Users["stwuser"].Balance);

                var row = game.scoreCard.gamePlayHis[0];
                var last = TestServer.Instance.Store.Draws.Last(d => d.Room == "STW1");
                // The history row fades in, so its texts are checked only once alpha reaches 1.
                Play.Until(() => row.GetComponent<CanvasGroup>().alpha == 1, "the score card slide-in");
                Assert.Equal(last.LuckyNo, row.transform.GetChild(0).GetComponent<Text>().text);
                // The row shows the server's draw time as hours and minutes.
                Assert.Equal(last.Time.ToString("HH:mm"), row.transform.GetChild(2).GetComponent<Text>().text);
                // The row colour comes from the card's colour list at the drawn number, 3.
                Assert.Equal(game.scoreCard.scoreCardColors[3], row.GetComponent<Image>().color);
                // Child 1 is the power spin badge; with power spin "1" it stays hidden.
                Assert.False(row.transform.GetChild(1).gameObject.activeSelf);
                Assert.Contains("YOU WIN 90", Host.ScreenTexts());
                Assert.Empty(Host.Exceptions);
            });
        }

        [Fact]
        public void PowerSpinShowsTheMultipliedWinAndBadge()
        {
            FixedRounds("2", () =>
            {
                var game = Open("stwuser");
                WinOnThree(game);
                var dialog = game.winDialog;
                // A power spin of 2 shows the second dialog layout instead of the first.
                Assert.True(dialog.winDialog2.activeSelf);
                Assert.False(dialog.winDialog1.activeSelf);
                Assert.Equal("90", dialog.winAmout.text);
                // The 90 won times the power spin 2 gives 180.
                Assert.Equal("180", dialog.totalWinAmout.text);
                Assert.Equal("bonus2", dialog.powerSpinImage.sprite.name);
                Assert.Equal("powerSpin2", game.wheel.powerSpinImg.sprite.name);
                // The badge in the newest history row is shown and carries the same bonus2 sprite
                // as the dialog.
                var badge = game.scoreCard.gamePlayHis[0].transform.GetChild(1);
                Assert.True(badge.gameObject.activeSelf);
                Assert.Equal("bonus2", badge.GetComponent<Image>().sprite.name);
                Assert.Empty(Host.Exceptions);
            });
        }

        // Opens the user's table and stakes 10 on seats 3 and 7; gives the balance before the stakes.
        static GameSpinPrint StakeOnThreeAndSeven(string user, out int balance)
        {
            var game = Open(user);
            // Read before staking, so callers can check against the balance without the 20 staked.
            balance = int.Parse(game.balanceTxt.text);
            Play.Click("Chip10");
            Play.ClickAndWait("Seat3", () => game.seatBetTxts[3].text == "10");
            Play.ClickAndWait("Seat7", () => game.seatBetTxts[7].text == "10");
            return game;
        }

        [Fact]
        public void UndoDoubleClearAndRandomChangeTheStakes()
        {
            var game = StakeOnThreeAndSeven("stwuser2", out int balance);
            // Undo removes only the last stake, the one on 7.
            Play.ClickAndWait("UndoBtn", () => game.seatBetTxts[7].text == "");
            // Double doubles what is left: 10 on 3 becomes 20.
            Play.ClickAndWait("DoubleBtn", () => game.seatBetTxts[3].text == "20");
            Assert.Equal("20", game.inPlayTxt.text);
            // Random adds one more stake of the selected 10 on some seat, so 30 is in play.
            Play.ClickAndWait("RandomBtn", () => game.inPlayTxt.text == "30");
            // Empty seat texts count as 0 in the sum.
            Assert.Equal(20 + 10, game.seatBetTxts.Sum(t => t.text == "" ? 0 : int.Parse(t.text)));
            Assert.Equal((balance - 30).ToString(), game.balanceTxt.text);
            // Clear gives every stake back, on screen and in the server's store.
            Play.ClickAndWait("ClearBtn", () => game.inPlayTxt.text == "0");
            Assert.All(game.seatBetTxts, t => Assert.Equal("", t.text));
            Assert.Equal(balance.ToString(), game.balanceTxt.text);
            Assert.Equal(balance, TestServer.Instance.Store.Users["stwuser2"].Balance);
        }

        [Fact]
        public void TwoUndosInARowTakeBackTwoStakes()
        {
            var game = StakeOnThreeAndSeven("stwuser", out int balance);
            // The first undo is not waited for, so the two undos go out back to back and must
            // still take back both stakes.
            Play.Click("UndoBtn");
            Play.ClickAndWait("UndoBtn", () => game.inPlayTxt.text == "0");
            Assert.All(game.seatBetTxts, t => Assert.Equal("", t.text));
            Assert.Equal(balance, TestServer.Instance.Store.Users["stwuser"].Balance);
        }

        // The round's replies handed on as GameController does: a stop_betting that comes while the
        // reset waits for the result (short rounds) leaves the table closed once the reset is applied.
        [Fact]
        public void StopDuringAHeldResetKeepsTheTableClosed()
        {
            // A 600 s round keeps the server from sending its own round replies during the test.
            Play.WithServer(s => s.RoundSeconds = 600, () =>
            {
                var game = Open("stwuser");
                Play.Click("Chip10");
                Play.ClickAndWait("Seat3", () => game.seatBetTxts[3].text == "10");
                var ui = UIManager.Instance;
                // The result, the reset and the stop_betting are handed to UIManager in that
                // order, with no engine steps between them.
                ui.UpdateLuckyResponse("5", false, 10, 0, new TotalWinAmount(), new List<SpinHistory>(), GameController.Instance.playerBalance, "1", false, 1);
                ui.UpdateResetResponse(new ResetData("2", 600, "2", "", "5"), "2");
                ui.UpdateStopBettingResponse();
                // Seat 3 emptying shows that the held reset has been applied.
                Play.Until(() => game.seatBetTxts[3].text == "", "the held reset");
                // The stop_betting that came after the reset still wins: bets stay closed.
                Assert.Equal(BaseGame.NO_MORE_BETS, game.messageTxt.text);
                // A seat click on the closed table stakes nothing, even after one second.
                Play.Click("Seat5");
                Host.Run(1);
                Assert.Equal("", game.seatBetTxts[5].text);
                Assert.Equal(BaseGame.NO_MORE_BETS, game.messageTxt.text);
            });
        }

        [Fact]
        public void StakeBeyondBalanceOrLimitIsRefused()
        {
            // Taken before the balance changes; WithBalance changes the same record, so the reads
            // below see its current value.
            var user = TestServer.Instance.Store.Users["stwuser2"];
            // The single-bet limit is 20 and the balance is 50.
            Play.WithServer(s => s.SingleBetLimit = 20, () => Play.WithBalance("stwuser2", 50, () =>
            {
                var game = Open("stwuser2");

                Play.Click("Chip100");
                // 100 is more than the 50 held, so balance is the refusal shown.
                Play.Click("Seat5");
                Assert.Equal(Constants.NOT_ENOUGH_POINTS, game.messageTxt.text);
                Play.Click("Chip50");
                // 50 fits the balance but is over the limit of 20.
                Play.Click("Seat5");
                Assert.Equal(Constants.MAX_LIMIT_REACHED, game.messageTxt.text);

                // After one second, neither refused click has staked anything or moved the
                // balance.
                Host.Run(1);
                Assert.Equal("", game.seatBetTxts[5].text);
                Assert.Equal("50", game.balanceTxt.text);
                Assert.Equal(50, user.Balance);
            }));
        }
    }
}
