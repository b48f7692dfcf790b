using System;
using System.Linq;
using Aptitude;
using STW1;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class STWTests
    {
        // Logs in, opens Spin the Wheel and waits until its table is open with at least 5 s to go.
        static GameSpinPrint Open(string user)
        {
            Play.Lobby();
            Play.Login(user);
            var game = Assert.IsType<GameSpinPrint>(Play.Join("STW1"));
            Play.Until(() => game.messageTxt.text == GameSpinPrint.PLACE_BETS && int.Parse(game.timerTxt.text) >= 5, "an open table", 600);
            return game;
        }

        // Runs the test with 6 s rounds that draw 3 (STW's digit of "483") with the given power spin.
        static void FixedRounds(string powerSpin, Action test)
        {
            var s = TestServer.Instance.Settings;
            string draw = s.Draw, power = s.PowerSpin;
            int seconds = s.RoundSeconds;
            try
            {
                s.Draw = "483";
                s.PowerSpin = powerSpin;
                s.RoundSeconds = 6;
                test();
            }
            finally
            {
                s.Draw = draw;
                s.PowerSpin = power;
                s.RoundSeconds = seconds;
            }
        }

        static void Click(string name)
        {
            Assert.True(Host.Click(Host.Find(name)), "click " + name);
        }

        static void ClickAndWait(string name, Func<bool> cond)
        {
            Click(name);
            Play.Until(cond, "the reply to " + name, 100);
        }

        // Stakes 10 on 3 and waits for the result's win dialog.
        static void WinOnThree(GameSpinPrint game)
        {
            Click("Chip10");
            ClickAndWait("Seat3", () => game.seatBetTxts[3].text == "10");
            Play.Until(() => game.winDialog.gameObject.activeSelf, "the win dialog", 600);
        }

        [Fact]
        public void RoundSpinsToTheDrawAndPaysTheWin()
        {
            FixedRounds("1", () =>
            {
                var game = Open("stwuser");
                int balance = int.Parse(game.balanceTxt.text);
                Click("Chip10");
                ClickAndWait("Seat3", () => game.seatBetTxts[3].text == "10");
                Assert.Equal((balance - 10).ToString(), game.balanceTxt.text);
                Assert.Equal("10", game.inPlayTxt.text);

                var inner = game.wheel.centerWheel.transform.GetChild(0).gameObject;
                Play.Until(() => inner.activeSelf, "the centre's spin", 600);
                Play.Until(() => !inner.activeSelf, "the end of the centre's clip", 100);
                Play.Until(() => game.winDialog.gameObject.activeSelf, "the win dialog", 100);
                Assert.Equal("3", game.Result.text);
                Assert.Equal(game.spinWheel.gameItemNumber[3] * 36f, game.spinWheel.transform.eulerAngles.z, 2);
                Assert.True(game.highlight.HighLightBG.activeSelf);
                Assert.Equal(1, game.wheel.coinPS.playCount);
                Assert.Equal("90", game.winDialog.winTxt.text);
                Assert.Equal((balance + 80).ToString(), game.balanceTxt.text);
                Assert.Equal(balance + 80, TestServer.Instance.Store.Users["stwuser"].Balance);

                var row = game.scoreCard.gamePlayHis[0];
                var last = TestServer.Instance.Store.Draws.Last(d => d.Room == "STW1");
                Play.Until(() => row.GetComponent<CanvasGroup>().alpha == 1, "the score card slide-in");
                Assert.Equal(last.LuckyNo, row.transform.GetChild(0).GetComponent<Text>().text);
                Assert.Equal(last.Time.ToString("HH:mm"), row.transform.GetChild(2).GetComponent<Text>().text);
                Assert.Equal(game.scoreCard.scoreCardColors[3], row.GetComponent<Image>().color);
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
                Assert.True(dialog.winDialog2.activeSelf);
                Assert.False(dialog.winDialog1.activeSelf);
                Assert.Equal("90", dialog.winAmout.text);
                Assert.Equal("180", dialog.totalWinAmout.text);
                Assert.Equal("bonus2", dialog.powerSpinImage.sprite.name);
                Assert.Equal("powerSpin2", game.wheel.powerSpinImg.sprite.name);
                var badge = game.scoreCard.gamePlayHis[0].transform.GetChild(1);
                Assert.True(badge.gameObject.activeSelf);
                Assert.Equal("bonus2", badge.GetComponent<Image>().sprite.name);
                Assert.Empty(Host.Exceptions);
            });
        }

        [Fact]
        public void UndoDoubleClearAndRandomChangeTheStakes()
        {
            FixedRounds("1", () =>
            {
                var game = Open("stwuser2");
                int balance = int.Parse(game.balanceTxt.text);
                Click("Chip10");
                ClickAndWait("Seat3", () => game.seatBetTxts[3].text == "10");
                ClickAndWait("Seat7", () => game.seatBetTxts[7].text == "10");
                ClickAndWait("UndoBtn", () => game.seatBetTxts[7].text == "");
                ClickAndWait("DoubleBtn", () => game.seatBetTxts[3].text == "20");
                Assert.Equal("20", game.inPlayTxt.text);
                ClickAndWait("RandomBtn", () => game.inPlayTxt.text == "30");
                Assert.Equal(20 + 10, game.seatBetTxts.Sum(t => t.text == "" ? 0 : int.Parse(t.text)));
                Assert.Equal((balance - 30).ToString(), game.balanceTxt.text);
                ClickAndWait("ClearBtn", () => game.inPlayTxt.text == "0");
                Assert.All(game.seatBetTxts, t => Assert.Equal("", t.text));
                Assert.Equal(balance.ToString(), game.balanceTxt.text);
                Assert.Equal(balance, TestServer.Instance.Store.Users["stwuser2"].Balance);
            });
        }

        [Fact]
        public void StakeBeyondBalanceOrLimitIsRefused()
        {
            var server = TestServer.Instance;
            var user = server.Store.Users["stwuser2"];
            double balance = user.Balance, limit = server.Settings.SingleBetLimit;
            try
            {
                lock (server.Store.Lock) user.Balance = 50;
                server.Settings.SingleBetLimit = 20;
                var game = Open("stwuser2");

                Click("Chip100");
                Click("Seat5");
                Assert.Equal(Constants.NOT_ENOUGH_POINTS, game.messageTxt.text);
                Click("Chip50");
                Click("Seat5");
                Assert.Equal(Constants.MAX_LIMIT_REACHED, game.messageTxt.text);

                Host.Run(1);
                Assert.Equal("", game.seatBetTxts[5].text);
                Assert.Equal("50", game.balanceTxt.text);
                Assert.Equal(50, user.Balance);
            }
            finally
            {
                lock (server.Store.Lock) user.Balance = balance;
                server.Settings.SingleBetLimit = limit;
            }
        }
    }
}
