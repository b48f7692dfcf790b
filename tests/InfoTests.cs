/*
 * Logs into table TC1, with or without ticket printing, plays a round by sending bet requests
 * directly, and then drives the info panels. It covers history, unclaimed, results, summary,
 * report, pay slip, printed ticket files, claim, claim all, cancel, paging and points pushed by
 * the server. The helpers share TestServer state: Store is read under Store.Lock, and
 * Settings.RoundSeconds is lowered to force a draw. Play.Log is counted to tell whether a request
 * went out. The usual order is Enter, BetOnANewRound, FinishRound, then InfoBtn. History rows are
 * named by ticket id plus "H".
 */
using System;
using System.IO;
using System.Linq;
using Aptitude;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // The info dialogs and tickets, after a Triple Chance round played on the server stand-in:
    // seats "3" and "5" with 10 chips each, draw 483, so played 20 and won 3 x 10 x 9 = 90.
    public class InfoTests
    {
        [Fact]
        public void PrinterHistoryListsTheTicketAndClaimsItOnce()
        {
            WithShortRounds(() =>
            {
                Enter("infouser2", true);
                string round = BetOnANewRound();
                FinishRound(round);
                // The ticket id is taken from the server's store once the round is drawn.
                long tid = LastTicket("infouser2").TicketId;
                var gc = GameController.Instance;
                int before = gc.playerBalance;

                Host.Click(Host.Find("InfoBtn"));
                // Waiting for the row makes sure the history list has loaded before switching
                // tabs.
                Row("HistoryList/Viewport/Content/" + tid + "H");
                Host.Click(Host.Find("InfoPanel/UnclaimedBtn"));
                // Searches the rows under the unclaimed list's first grandchild for this ticket.
                Play.Until(() => Host.Find("UnclaimTab/UnclaimedList").transform.GetChild(0).GetChild(0).Cast<Transform>().Any(r => r.name == tid + "H"), "the unclaimed ticket", 300);
                Host.Click(Host.Find("InfoPanel/HistoryBtn"));
                var row = Row("HistoryList/Viewport/Content/" + tid + "H");
                Assert.Equal(round, Txt(row, "GameIdTxt"));
                Assert.Equal("20", Txt(row, "BetTxt"));
                Assert.Equal("90", Txt(row, "WonTxt"));
                Assert.Equal("PENDING", Txt(row, "ClaimTxt"));
                // Played 20, won 90, and the end total is 20 - 90 = -70.
                Assert.Equal(new[] { "20", "90", "-70" }, new[] { "PlayTotal", "WonTotal", "EndTotal" }.Select(n => Host.Find("HistoryTab/" + n).GetComponent<Text>().text));

                Host.Click(row);
                Host.Click(Host.Find("HistoryTab/ClaimBtn"));
                // The claim credits the 90 won.
                Play.Until(() => gc.playerBalance == before + 90, "the claim", 300);
                Assert.True(LastTicket("infouser2").Claimed);
                Assert.Equal((before + 90).ToString(), Host.Find("HeaderBalance").GetComponent<Text>().text);

                // The same ticket again, by its id: the server refuses it.
                Host.Click(Host.Find("ClaimTicketBtn"));
                Host.Type(Host.Find("TicketIdInput"), tid.ToString());
                Host.Click(Host.Find("ClaimTicketOkBtn"));
                Play.Until(() => Host.Find("InfoMsg").GetComponent<Text>().text == Constants.INVALID_CLAIM, "the refusal", 300);
                Assert.Equal(before + 90, gc.playerBalance);
                NoInfoExceptions();
            });
        }

        [Fact]
        public void SavedTicketIsPrintedReprintedAndCancelled()
        {
            // A unique temporary folder per run keeps other runs' ticket files out, and the old
            // folder is restored in finally.
            string dir = Path.Combine(Path.GetTempPath(), "info-tickets-" + Guid.NewGuid().ToString("N"));
            string oldDir = TicketPrinter.Printer.Folder;
            TicketPrinter.Printer.Folder = dir;
            try
            {
                WithShortRounds(() =>
                {
                    Enter("infouser2", true);
                    var gc = GameController.Instance;
                    int before = gc.playerBalance;
                    BetOnANewRound();
                    // A ticket file's name ends in "-NEW.txt"; Printed returns the first match, or
                    // null until the folder exists.
                    Play.Until(() => Printed(dir, "NEW") != null, "the printed ticket", 100);
                    long tid = LastTicket("infouser2").TicketId;
                    string ticket = File.ReadAllText(Printed(dir, "NEW"));
                    Assert.Contains("TICKET ID: " + tid, ticket);
                    // Each staked seat is printed as seat x chips.
                    Assert.Contains("  3 x 10", ticket);
                    Assert.Contains("  5 x 10", ticket);
                    Assert.Contains("TOTAL: 20", ticket);

                    Host.Click(Host.Find("InfoBtn"));
                    var row = Row(tid + "H");
                    Host.Click(row);
                    Host.Click(Host.Find("HistoryTab/ReprintBtn"));
                    Assert.Contains("TICKET ID: " + tid, File.ReadAllText(Printed(dir, "REPRINT")));
                    Host.Click(Host.Find("HistoryTab/DetailsBtn"));
                    // The details row for seat 3 is named "3D".
                    Assert.Equal(new[] { "Single : 3", "10" }, new[] { "BetTxt", "ChipsTxt" }.Select(n => Txt(Host.Find("BetDetailsTab/DetailsList/Viewport/Content/3D"), n)));

                    // Not drawn yet: cancelling refunds the stake; with ALL on, the row stays, cancelled.
                    Host.Click(Host.Find("HistoryTab/AllHistoryToggle"));
                    Host.Click(Host.Find("HistoryTab/CancelBtn"));
                    // Cancelling before the draw refunds the 20, so the balance returns to its
                    // value before the bets.
                    Play.Until(() => gc.playerBalance == before, "the refund", 300);
                    Assert.True(LastTicket("infouser2").Cancelled);
                    Play.Until(() => Txt(Row(tid + "H"), "ClaimTxt") == "CANCELLED", "the cancelled row", 300);

                    // After the draw that ticket belongs to an older spin: cancelling it again fails and sends nothing.
                    FinishRound(gc.spinID);
                    // Counts logged delete commands before the click. After 2 s the count must be
                    // the same, which shows that no cancel request was sent.
                    int deletes = Logged("cmd - delete");
                    Host.Click(Row(tid + "H"));
                    Host.Click(Host.Find("HistoryTab/CancelBtn"));
                    Assert.Equal(Constants.TICKET_CANCEL_FAILED, Host.Find("InfoPanel/InfoMsg").GetComponent<Text>().text);
                    Host.Run(2);
                    Assert.Equal(deletes, Logged("cmd - delete"));
                    NoInfoExceptions();
                });
            }
            finally { TicketPrinter.Printer.Folder = oldDir; }
        }

        [Fact]
        public void ClaimAllCreditsThePendingWinsOfTheCalendarRange()
        {
            WithShortRounds(() =>
            {
                Enter("infouser2", true);
                FinishRound(BetOnANewRound());
                var gc = GameController.Instance;
                int pending;
                lock (TestServer.Instance.Store.Lock)
                    pending = TestServer.Instance.Store.Tickets.Where(t => t.User == "infouser2" && t.Drawn && !t.Claimed && !t.Cancelled).Sum(t => (int)t.Won);
                int before = gc.playerBalance;

                Host.Click(Host.Find("InfoBtn"));
                Row("HistoryList/Viewport/Content/" + LastTicket("infouser2").TicketId + "H");
                Host.Click(Host.Find("HistoryTab/ClaimAllBtn"));
                Play.Until(() => gc.playerBalance == before + pending, "claim all", 300);
                lock (TestServer.Instance.Store.Lock)
                    Assert.Equal(0, TestServer.Instance.Store.Tickets.Count(t => t.User == "infouser2" && t.Won > 0 && !t.Claimed && !t.Cancelled && t.Drawn));
                NoInfoExceptions();
            });
        }

        // Issue 4: InfoPanelNormal's history request returns the played round's row.
        [Fact]
        public void NormalHistoryRequestReturnsTheRoundsRow()
        {
            WithShortRounds(() =>
            {
                Enter("infouser", false);
                string round = BetOnANewRound();
                FinishRound(round);

                Host.Click(Host.Find("InfoBtn"));
                Assert.True(Host.Find("InfoPanelNormal").activeSelf);
                var row = Row("0H");
                // The normal panel shows the game id with "TC" put in the middle of the round id,
                // so "1234" reads "12TC34".
                Assert.Equal(round.Substring(0, round.Length / 2) + "TC" + round.Substring(round.Length / 2), Txt(row, "GameIdTxt"));
                Assert.Equal(new[] { "20", "90", "-70", "483" }, new[] { "PlayTxt", "WinTxt", "NetTxt", "ResultTxt" }.Select(n => Txt(row, n)));
                NoInfoExceptions();
            });
        }

        // The summary also lists a Jhandi Munda game: one picture for each digit of its result.
        [Fact]
        public void ResultsAndSummaryTabsListTheRound()
        {
            // A Jhandi Munda ticket with result 246 is added directly for today and removed in
            // finally.
            var jm = new GameServer.TicketRecord
            {
                TicketId = 990001, GameId = 990001, User = "infouser", Room = "JHANDI MUNDA TIMER", DeviceType = "D", LuckyNo = "246",
                Played = 10, Drawn = true, TicketTime = DateTime.Today, DrawTime = DateTime.Today
            };
            lock (TestServer.Instance.Store.Lock) TestServer.Instance.Store.Tickets.Add(jm);
            try
            {
                WithShortRounds(() =>
                {
                    Enter("infouser", false);
                    string round = BetOnANewRound();
                    FinishRound(round);
                    string drawTime;
                    lock (TestServer.Instance.Store.Lock)
                        drawTime = TestServer.Instance.Store.Draws.Last(d => d.Room == "TC1" && d.GameId.ToString() == round).Time.ToString("yyyy-MM-dd HH:mm:ss");

                    Host.Click(Host.Find("InfoBtn"));
                    Row("0H");
                    Host.Click(Host.Find("InfoPanelNormal/ResultBtn"));
                    Play.Until(() => Host.Find("InfoPanelNormal/ResultTab/ResultList").transform.GetChild(0).GetChild(0).Cast<Transform>()
                        .Any(r => Txt(r.gameObject, "Time") == drawTime && Txt(r.gameObject, "Result") == "483"), "the draw in the results", 300);

                    Host.Click(Host.Find("InfoPanelNormal/SummaryBtn"));
                    Play.Until(() => Host.Find("InfoPanelNormal/SummaryTab").activeSelf && Host.Find("InfoPanelNormal/SummaryTab/SummaryList").transform.GetChild(0).GetChild(0).Cast<Transform>()
                        .Any(r => Txt(r.gameObject, "GameIdTxt") == round && Txt(r.gameObject, "GameNameTxt") == "TRIPLE CHANCE TIMER" && Txt(r.gameObject, "PlayTxt") == "20" && Txt(r.gameObject, "WinTxt") == "90"), "the game in the summary", 300);
                    var dice = Host.Find("InfoPanelNormal/SummaryTab/SummaryList/Viewport/Content").GetComponentsInChildren<GameSummaryItem>()
                        .Single(r => r.gameNameTxt.text == "JHANDI MUNDA TIMER").resultImages;
                    // The digits 2, 4 and 6 map to sprites JM2, JM4 and JM6; an inactive image
                    // would yield null and fail the check.
                    Assert.Equal(new[] { "JM2", "JM4", "JM6" }, dice.Select(d => d.gameObject.activeSelf ? d.sprite.name : null));

                    // The report: the player's games of today (every test's), not cancelled.
                    int played, won;
                    lock (TestServer.Instance.Store.Lock)
                    {
                        // The report counts all of the user's tickets of today that are not
                        // cancelled, including other tests' tickets and the Jhandi Munda one.
                        var today = TestServer.Instance.Store.Tickets.Where(t => t.User == "infouser" && t.TicketTime.Date == DateTime.Today && !t.Cancelled).ToList();
                        played = today.Sum(t => t.Played);
                        won = today.Sum(t => (int)t.Won);
                    }
                    Host.Click(Host.Find("InfoPanelNormal/ReportBtn"));
                    Play.Until(() => Txt(Host.Find("InfoPanelNormal/ReportTab"), "PlayTotal") == played.ToString(), "the report", 300);
                    Assert.Equal(won.ToString(), Txt(Host.Find("InfoPanelNormal/ReportTab"), "WonTotal"));
                    NoInfoExceptions();
                });
            }
            finally { lock (TestServer.Instance.Store.Lock) TestServer.Instance.Store.Tickets.Remove(jm); }
        }

        // Issue 16: history pages step by 100 rows, so 130 tickets of the day reach a second page.
        // The unclaimed tab pages through the range chosen in its own calendars (130 tickets of yesterday).
        [Fact]
        public void HistoryPagingReachesTheSecondPage()
        {
            var store = TestServer.Instance.Store;
            // Tickets 1 to 130 are for today with ids 1 to 130. Tickets 131 to 260 are for
            // yesterday with ids 870 + i, that is 1001 to 1130.
            var seeded = Enumerable.Range(1, 260).Select(i => new GameServer.TicketRecord
            {
                TicketId = i > 130 ? 870 + i : i, GameId = i, User = "infouser2", Room = "TC1", DeviceType = "P", LuckyNo = "483",
                Played = 10, Won = 90, Drawn = true, TicketTime = DateTime.Today.AddDays(i > 130 ? -1 : 0), DrawTime = DateTime.Today
            }).ToList();
            lock (store.Lock) store.Tickets.AddRange(seeded);
            try
            {
                Enter("infouser2", true);
                Host.Click(Host.Find("InfoBtn"));
                // With 100 rows per page, 130H shows on the first page and 1H only on the second.
                Row("InfoPanel/HistoryTab/HistoryList/Viewport/Content/130H");
                // Waits until each logged history request has a logged reply, so the check for 1H
                // cannot race a late reply.
                Play.Until(() => Logged("printerGameResultREST/index") == Logged(" total entrys"), "every history request's reply");
                Assert.Null(Host.Find("InfoPanel/HistoryTab/HistoryList/Viewport/Content/1H"));

                Host.Click(Host.Find("InfoPanel/HistoryTab/HistoryPages/NextPageBtn"));
                Row("InfoPanel/HistoryTab/HistoryList/Viewport/Content/1H");
                Assert.Equal("2", Host.Find("InfoPanel/HistoryTab/HistoryPages/PageTxt").GetComponent<Text>().text);

                Host.Click(Host.Find("InfoPanel/UnclaimedBtn"));
                Row("UnclaimTab/UnclaimedList/Viewport/Content/130H");
                // Each calendar is stepped back one day, so the range covers only yesterday.
                foreach (var cal in new[] { "UnclaimTab/UnclaimedFrom", "UnclaimTab/UnclaimedTo" })
                {
                    Play.Click(cal);
                    Play.Click(cal + "/Picker/PrevDayBtn");
                }
                Play.Click("UnclaimTab/ViewBtn");
                // Yesterday's ids run from 1001 to 1130: 1130H is on the first page and 1001H on
                // the second.
                Row("UnclaimTab/UnclaimedList/Viewport/Content/1130H");
                Play.Click("UnclaimTab/UnclaimedPages/NextPageBtn");
                Row("UnclaimTab/UnclaimedList/Viewport/Content/1001H");
                Assert.Equal("2", Host.Find("UnclaimTab/UnclaimedPages/PageTxt").GetComponent<Text>().text);
                NoInfoExceptions();
            }
            finally { lock (store.Lock) store.Tickets.RemoveAll(seeded.Contains); }
        }

        // Issue 16: PAY SLIP lists the open game's stake on 83 with chip x the 2-digit prize (10 x 90); RULES shows the game's image.
        // Issue 22: in roulette, numbers above 9 are singles too.
        [Fact]
        public void PaySlipListsAStakedSeatWithItsPrize()
        {
            WithShortRounds(() =>
            {
                Enter("infouser", false);
                NewRound();
                var game = UIManager.Instance.currentGame;
                Play.Until(() => game.messageTxt.text == BaseGame.PLACE_BETS, "the open table", 300);
                // Staking seat 83 on the double grid should show on the pay slip as 10 with a
                // prize of 10 x 90 = 900.
                Play.ClickAndWait("DoubleGrid/Cells/83", () => game.seatBetDict.ContainsKey("83"));

                Host.Click(Host.Find("InfoBtn"));
                Host.Click(Host.Find("InfoPanelNormal/PayBtn"));
                var slot = Host.Find("InfoPanelNormal/PayCheckTab/DoublePaySlip/Viewport/Content").transform.GetChild(0).gameObject;
                Assert.Equal(new[] { "83", "10", "900" }, new[] { "NumberTxt", "BetTxt", "PrizeTxt" }.Select(n => Txt(slot, n)));
                Assert.Equal("RulesGameTC", Host.Find("InfoPanelNormal/RulesTab/RulesImg").GetComponent<Image>().sprite.name);
                NoInfoExceptions();

                // Roulette: each staked number is a single (x 36); an outside bet has no prize and stays off.
                var rt = Play.OpenTable<EuropeanRoulette2.GameR>("infouser", "RT5");
                foreach (var seat in new[] { "Numbers/14", "Numbers/5", "Groups/RED" }) Play.Click(seat);
                Play.Until(() => rt.inPlayTxt.text == "30", "the roulette stakes", 100);
                Host.Click(Host.Find("InfoBtn"));
                Host.Click(Host.Find("InfoPanelNormal/PayBtn"));
                var rows = Host.Find("InfoPanelNormal/PayCheckTab/SinglePaySlip/Viewport/Content").transform.Cast<Transform>()
                    .Select(r => string.Join(" ", new[] { "NumberTxt", "BetTxt", "PrizeTxt" }.Select(n => Txt(r.gameObject, n))));
                // 14 and 5 each pay 10 x 36 = 360, and RED has no row. The rows are sorted as
                // strings, so "14 ..." comes before "5 ...".
                Assert.Equal(new[] { "14 10 360", "5 10 360" }, rows.OrderBy(r => r));
            });
        }

        // Issue 16: a ticket claimed while the wheels turn stays credited in the game and the header after the result.
        [Fact]
        public void ClaimDuringTheSpinKeepsTheClaimedBalance()
        {
            WithShortRounds(() =>
            {
                Enter("infouser2", true);
                FinishRound(BetOnANewRound());
                long tid = LastTicket("infouser2").TicketId;
                var gc = GameController.Instance;
                var game = UIManager.Instance.currentGame;
                int before = gc.playerBalance;
                int draws = Logged("cmd - lucky");
                // A new "cmd - lucky" log line marks the next draw, so the claim below happens
                // while the wheels spin.
                Play.Until(() => Logged("cmd - lucky") > draws, "the next draw", 300);

                // No loop time passes until the claim's reply: the wheels stand still meanwhile.
                Host.Click(Host.Find("ClaimTicketBtn"));
                Host.Type(Host.Find("TicketIdInput"), tid.ToString());
                Host.Click(Host.Find("ClaimTicketOkBtn"));
                Assert.True(Host.RunUntil(() => gc.playerBalance == before + 90, 30, 0f), "the claim");
                // The result must not be shown yet when the claim is credited.
                Assert.DoesNotContain("RESULT", game.messageTxt.text);
                Assert.Equal((before + 90).ToString(), game.balanceTxt.text);

                Play.Until(() => game.messageTxt.text == "RESULT 483", "the result", 300);
                // After the result, the game and the header both keep the claimed balance.
                Assert.Equal((before + 90).ToString(), game.balanceTxt.text);
                Assert.Equal((before + 90).ToString(), Host.Find("HeaderBalance").GetComponent<Text>().text);
            });
        }

        // ---------- helpers ----------

        static void WithShortRounds(Action test) => Play.WithServer(s => s.Draw = "483", test);

        [Fact]
        public void AdjustedAndTransferredPointsMoveTheBalance()
        {
            Enter("infouser", false);
            int before = GameController.Instance.playerBalance;
            // The server pushes +500 and then -200, a net change of +300.
            TestServer.Instance.MovePoints("infouser", "adjust_points", 500);
            Play.Until(() => Host.ScreenTexts().Contains("POINTS ADJUSTED: 500"), "the adjustment");
            TestServer.Instance.MovePoints("infouser", "transfer_points", -200);
            Play.Until(() => Host.ScreenTexts().Contains("POINTS TRANSFERRED: -200"), "the transfer");
            Assert.Equal(before + 300, GameController.Instance.playerBalance);
            Assert.Equal((before + 300).ToString(), Host.Find("HeaderBalance").GetComponent<Text>().text);
        }

        /// <summary>
        /// Joins TC1 with the given print flag and waits until a spinID exists, so a round is known
        /// before any bet.
        /// </summary>
        static void Enter(string user, bool print)
        {
            Play.Lobby();
            Play.Login(user);
            Play.Join("TC1", print);
            Play.Until(() => !string.IsNullOrEmpty(GameController.Instance.spinID), "init");
        }

        // Ends the current round at once; the next one is 8 s long.
        static void NewRound()
        {
            var gc = GameController.Instance;
            string spin = gc.spinID;
            // RoundSeconds is a shared server setting. It is lowered to end the round and set back
            // to 8 only after the new spinID is seen.
            TestServer.Instance.Settings.RoundSeconds = 2;
            Play.Until(() => gc.spinID != spin, "a new round", 300);
            TestServer.Instance.Settings.RoundSeconds = 8;
        }

        // Bets on a new round through the game's requests.
        static string BetOnANewRound()
        {
            var gc = GameController.Instance;
            NewRound();
            int before = gc.playerBalance;
            // Sends raw "bet" extension requests, 10 on seat 3 and 10 on seat 5, without the
            // table's buttons.
            foreach (var seat in new[] { "3", "5" })
            {
                var o = new SFSObject();
                o.PutText("seat", seat);
                o.PutInt("bet", 10);
                SFSConnect.Instance.SendExtensionRequest("bet", o);
            }
            // A drop of 20 in the balance confirms both bets before the round's spinID is
            // returned.
            Play.Until(() => gc.playerBalance == before - 20, "the bets", 100);
            return gc.spinID;
        }

        static void FinishRound(string round)
        {
            // Leaves RoundSeconds at 2, so the following rounds stay at 2 s until NewRound sets 8.
            TestServer.Instance.Settings.RoundSeconds = 2;
            Play.Until(() => GameController.Instance.spinID != round, "the draw", 300);
        }

        static GameServer.TicketRecord LastTicket(string user)
        {
            // The newest ticket in store order for the user, read under the store's lock.
            lock (TestServer.Instance.Store.Lock) return TestServer.Instance.Store.Tickets.Last(t => t.User == user);
        }

        static GameObject Row(string name)
        {
            // A row counts only when it exists and is active in the hierarchy, since rows of a
            // hidden tab are not shown.
            Play.Until(() => Host.Find(name) != null && Host.Find(name).activeInHierarchy, "row " + name, 300);
            return Host.Find(name);
        }

        /// <summary>
        /// Throws if the row has no child of that name, because transform.Find returns null.
        /// </summary>
        static string Txt(GameObject row, string child) => row.transform.Find(child).GetComponent<Text>().text;

        static int Logged(string part)
        {
            // Play.Log is locked while its lines are counted.
            lock (Play.Log) return Play.Log.Count(l => l.Contains(part));
        }

        static string Printed(string dir, string type) =>
            Directory.Exists(dir) ? Directory.GetFiles(dir, "*-" + type + ".txt").FirstOrDefault() : null;

        static void NoInfoExceptions()
        {
            // Keeps only the host's exceptions whose stack trace mentions Info, Report or
            // PrintJob; a null stack trace is treated as empty.
            Assert.Empty(Host.Exceptions.Where(e => (e.StackTrace ?? "").Contains("Info") || (e.StackTrace ?? "").Contains("Report") || (e.StackTrace ?? "").Contains("PrintJob")));
        }
    }
}
