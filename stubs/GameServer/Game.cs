// Stand-in for the game's SmartFox server (not the real server): the rounds of each game room, bets, tickets, draws.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

namespace GameServer
{
    public enum Phase { Betting, Closed, Drawn }

    public class GameRoom
    {
        public Room Room;
        public string Name => Room.Name;
        public string Kind;                  // TC, DC, STW, RT
        public int Digits;                   // digits of a draw (TC 3, DC 2, STW 1); 0 for roulette
        public Dictionary<int, int> Prizes;  // section -> prize multiplier (win = chips * prize * psv)
        public string Rules;
        public long GameId, LastGameId;
        public int SpinNo, Psv = 1, LastSec = -1;
        public DateTime StartAt, EndAt, ResetAt;
        public Phase Phase;
        public string LastDraw = "";
        public List<DrawRecord> Recent = new List<DrawRecord>();   // newest first

        public GameRoom(Room room)
        {
            Room = room;
            Kind = room.Name.StartsWith("TC") ? "TC" : room.Name.StartsWith("DC") ? "DC" : room.Name.StartsWith("STW") ? "STW" : "RT";
            Digits = Kind == "TC" ? 3 : Kind == "DC" ? 2 : Kind == "STW" ? 1 : 0;
            Prizes = Kind == "TC" ? new Dictionary<int, int> { { 1, 9 }, { 2, 90 }, { 3, 900 } }
                   : Kind == "DC" ? new Dictionary<int, int> { { 1, 9 }, { 2, 90 } }
                   : Kind == "STW" ? new Dictionary<int, int> { { 1, 9 } }
                   : new Dictionary<int, int> { { 1, 36 } };
            Rules = Kind == "RT" ? "Roulette 0-36: a bet covering n numbers pays chips x 36/n."
                  : "Draw of " + Digits + " digit(s): a seat wins when the draw ends with it; prizes " +
                    string.Join(", ", Prizes.Select(p => p.Key + " digit(s) x" + p.Value)) + ".";
        }
    }

    public partial class Server
    {
        static readonly Random rng = new Random();
        static long nextGameId = 1000, nextTicketId = 10001;
        static readonly int[] Reds = { 1, 3, 5, 7, 9, 12, 14, 16, 18, 19, 21, 23, 25, 27, 30, 32, 34, 36 };

        double StopBefore => Settings.RoundSeconds >= 12 ? 3 : Settings.RoundSeconds / 4.0;
        double ResetDelay => Settings.RoundSeconds >= 10 ? 2 : 0;

        void TickLoop()
        {
            while (running)
            {
                lock (Store.Lock)
                    foreach (var r in Rooms.Values)
                        try { Tick(r, DateTime.Now); } catch (Exception e) { Console.WriteLine("GameServer: round of " + r.Name + ": " + e); }
                Thread.Sleep(50);
            }
        }

        // current_time each second; stop_betting StopBefore s before the end; lucky at the end; reset ResetDelay s later.
        void Tick(GameRoom r, DateTime now)
        {
            if (r.Phase == Phase.Betting) r.EndAt = r.StartAt.AddSeconds(Settings.RoundSeconds);   // the setting counts at once
            int sec = Math.Max(0, (int)Math.Ceiling((r.EndAt - now).TotalSeconds));
            if (r.Phase != Phase.Drawn && sec != r.LastSec)
            {
                r.LastSec = sec;
                foreach (var s in InRoom(r)) s.Ext("current_time", Obj("sec", sec));
            }
            if (r.Phase == Phase.Betting && now >= r.EndAt.AddSeconds(-StopBefore)) StopBetting(r, now);
            if (r.Phase == Phase.Closed && now >= r.EndAt) Draw(r, now);
            if (r.Phase == Phase.Drawn && now >= r.ResetAt)
            {
                NewRound(r);
                foreach (var s in InRoom(r))
                    s.Ext("reset", Obj("rules", r.Rules, "single_bet_limit", Settings.SingleBetLimit, "double_bet_limit", Settings.DoubleBetLimit,
                        "triple_bet_limit", Settings.TripleBetLimit, "spin_no", r.SpinNo, "sec", Settings.RoundSeconds,
                        "game_id", r.GameId, "lucky_no", r.LastDraw, "next_spin", Hm(r.EndAt)));
            }
        }

        void NewRound(GameRoom r)
        {
            r.GameId = nextGameId++;
            r.SpinNo++;
            r.StartAt = DateTime.Now;
            r.EndAt = r.StartAt.AddSeconds(Settings.RoundSeconds);
            r.Phase = Phase.Betting;
            r.LastSec = -1;
        }

        // Every player's stakes become a ticket (P: print play, D: normal play); print players get bet_saved.
        void StopBetting(GameRoom r, DateTime now)
        {
            r.Phase = Phase.Closed;
            foreach (var s in InRoom(r))
            {
                s.Ext("stop_betting", new SFSObject());
                if (s.Stakes.Count == 0) continue;
                var t = new TicketRecord
                {
                    TicketId = nextTicketId++, GameId = r.GameId, User = s.Record.Name, Room = r.Name, DeviceType = s.Print ? "P" : "D",
                    TimerType = s.TimerType, Played = s.InPlay, StartChips = s.StartBalance, EndChips = s.Record.Balance,
                    TicketTime = now, DrawTime = r.EndAt,
                    Bets = s.Stakes.Select(kv => new BetRecord { Seat = kv.Key, Chips = kv.Value.Sum(), Group = s.Groups.GetValueOrDefault(kv.Key, "") }).ToList(),
                };
                Store.Tickets.Add(t);
                s.LastBets = t.Bets.Select(b => (b.Seat, b.Chips, b.Group)).ToList();
                s.Stakes.Clear(); s.Groups.Clear();
                if (!s.Print) continue;
                var seats = Arr(t.Bets.Select(b => Obj("seat", b.Seat, "chips", (float)b.Chips, "groupId", b.Group)));
                var data = Obj("game_id", (int)t.GameId, "ticket_id", t.TicketId, "next_spin", Hm(r.EndAt),
                    "ticket_time", now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), "seats", seats);
                s.Ext("bet_saved", Obj("bet_data", data, "ticket_id", t.TicketId, "balance", s.Record.Balance, "next_spin", Hm(r.EndAt)));
            }
        }

        string NewDraw(GameRoom r)
        {
            int n = int.TryParse(Settings.Draw, out var d) ? Math.Abs(d) : rng.Next(1000);
            return r.Kind == "RT" ? (n % 37).ToString() : (n % (int)Math.Pow(10, r.Digits)).ToString("D" + r.Digits);
        }

        int NewPsv()
        {
            if (Settings.PowerSpin == "random") return rng.Next(3) == 0 ? 2 + rng.Next(2) : 1;
            return int.TryParse(Settings.PowerSpin, out var v) && v > 1 ? v : 1;
        }

        // Draws, settles the round's tickets (normal play and auto claim credit the balance), sends lucky.
        void Draw(GameRoom r, DateTime now)
        {
            string lucky = NewDraw(r);
            r.Psv = NewPsv();
            r.LastDraw = lucky;
            r.LastGameId = r.GameId;
            var draw = new DrawRecord { Room = r.Name, LuckyNo = lucky, GameId = r.GameId, Bonus = r.Psv, Time = now };
            Store.Draws.Add(draw);
            r.Recent.Insert(0, draw);
            if (r.Recent.Count > 10) r.Recent.RemoveAt(10);
            r.Phase = Phase.Drawn;
            r.ResetAt = now.AddSeconds(ResetDelay);

            var tickets = Store.Tickets.Where(t => t.Room == r.Name && t.GameId == r.GameId && !t.Cancelled && !t.Drawn).ToList();
            foreach (var t in tickets)
            {
                foreach (var b in t.Bets) b.Prize = Win(r, lucky, b.Seat, b.Chips) * r.Psv;
                t.Won = t.Bets.Sum(b => b.Prize);
                t.Drawn = true; t.LuckyNo = lucky; t.Bonus = r.Psv; t.DrawTime = now;
                var u = Store.Users[t.User];
                if (t.Won > 0 && (t.DeviceType == "D" || u.AutoClaim)) { u.Balance += t.Won; t.Claimed = true; }
                t.EndChips = u.Balance;
            }
            foreach (var s in InRoom(r))
            {
                var t = tickets.FirstOrDefault(x => x.User == s.Record.Name);
                var p = Obj("psa", r.Psv > 1, "psv", r.Psv, "tc", lucky, "gid", (int)r.GameId, "lucky_nos", LuckyNos(r), "bet", t == null ? 0.0 : t.Played);
                if (t != null && t.Won > 0)
                {
                    double Sec(int n) => t.Bets.Where(b => Section(r, b.Seat) == n).Sum(b => b.Prize);
                    p.PutFloat("win", (float)t.Won);
                    p.PutFloat("single_bet_won", (float)Sec(1));
                    p.PutFloat("double_bet_won", (float)Sec(2));
                    p.PutFloat("triple_bet_won", (float)Sec(3));
                    p.PutFloat("balance", (float)s.Record.Balance);
                }
                s.Ext("lucky", p);
            }
        }

        // ---- seats: TC/DC/STW a number of 1..Digits digits (section = its length), it wins when the draw ends with it;
        // roulette a number 0-36, a comma list of numbers, or a group name (section 1), it pays chips * 36 / numbers covered.
        static int Section(GameRoom r, string seat) => r.Kind == "RT" ? 1 : seat.Length;

        static bool Valid(GameRoom r, string seat)
        {
            if (string.IsNullOrEmpty(seat)) return false;
            if (r.Kind == "RT") return Cover(seat) != null;
            return seat.Length <= r.Digits && seat.All(char.IsDigit) && r.Prizes.ContainsKey(seat.Length);
        }

        static double Win(GameRoom r, string lucky, string seat, int chips)
        {
            if (r.Kind != "RT") return lucky.EndsWith(seat) ? chips * r.Prizes[seat.Length] : 0;
            var c = Cover(seat);
            return c.Contains(int.Parse(lucky)) ? chips * (36 / c.Count) : 0;
        }

        static List<int> Cover(string seat)
        {
            var all = Enumerable.Range(1, 36);
            switch (seat.ToUpperInvariant())
            {
                case "RED": case "R_GRPR": return Reds.ToList();
                case "BLACK": case "R_GRPB": return all.Except(Reds).ToList();
                case "ODD": case "R_GRPO": return all.Where(n => n % 2 == 1).ToList();
                case "EVEN": case "R_GRPE": return all.Where(n => n % 2 == 0).ToList();
                case "1-18": case "R_GRP1-18": return all.Where(n => n <= 18).ToList();
                case "19-36": case "R_GRP19-36": return all.Where(n => n > 18).ToList();
                case "1ST12": return all.Where(n => n <= 12).ToList();
                case "2ND12": return all.Where(n => n > 12 && n <= 24).ToList();
                case "3RD12": return all.Where(n => n > 24).ToList();
                case "COL1": return all.Where(n => n % 3 == 1).ToList();
                case "COL2": return all.Where(n => n % 3 == 2).ToList();
                case "COL3": return all.Where(n => n % 3 == 0).ToList();
            }
            var nums = new List<int>();
            foreach (var part in seat.Split(','))
                if (int.TryParse(part.Trim(), out var n) && n >= 0 && n <= 36 && !nums.Contains(n)) nums.Add(n);
                else return null;
            return nums.Count > 0 && nums.Count <= 18 ? nums : null;
        }

        double Limit(GameRoom r, string seat) => Section(r, seat) switch { 1 => Settings.SingleBetLimit, 2 => Settings.DoubleBetLimit, _ => Settings.TripleBetLimit };

        // ---- bets. Adds the stakes all or nothing; the error is "closed", "seat", "limit" or "balance".
        string Place(Session s, List<(string seat, int chips, string group)> bets)
        {
            var r = s.Room;
            if (r == null || r.Phase != Phase.Betting) return "closed";
            var totals = new Dictionary<string, int>();
            foreach (var (seat, chips, _) in bets)
            {
                if (chips <= 0 || !Valid(r, seat)) return "seat";
                totals[seat] = (totals.TryGetValue(seat, out var t) ? t : SeatTotal(s, seat)) + chips;
                if (totals[seat] > Limit(r, seat)) return "limit";
            }
            int sum = bets.Sum(b => b.chips);
            if (sum > s.Record.Balance) return "balance";
            if (s.Stakes.Count == 0) s.StartBalance = s.Record.Balance;
            foreach (var (seat, chips, group) in bets)
            {
                if (!s.Stakes.TryGetValue(seat, out var l)) s.Stakes[seat] = l = new List<int>();
                l.Add(chips);
                if (!string.IsNullOrEmpty(group)) s.Groups[seat] = group;
                else if (!s.Groups.ContainsKey(seat)) s.Groups[seat] = r.Kind == "RT" ? (Cover(seat).Count == 1 ? "R_GRP1" : seat) : "";
            }
            s.Record.Balance -= sum;
            return null;
        }

        static int SeatTotal(Session s, string seat) => s.Stakes.TryGetValue(seat, out var l) ? l.Sum() : 0;

        // Takes amount off the seat's stakes from the last one (amount 0: the last stake) and refunds it.
        void Remove(Session s, string seat, int amount)
        {
            if (!s.Stakes.TryGetValue(seat, out var l) || l.Count == 0) return;
            int removed = 0;
            if (amount <= 0) { removed = l[^1]; l.RemoveAt(l.Count - 1); }
            else
                while (removed < amount && l.Count > 0) { removed += l[^1]; l.RemoveAt(l.Count - 1); }
            if (removed > amount && amount > 0) { l.Add(removed - amount); removed = amount; }
            if (l.Count == 0) { s.Stakes.Remove(seat); s.Groups.Remove(seat); }
            s.Record.Balance += removed;
        }

        static List<(string seat, int chips, string group)> ReadSeats(ISFSObject p)
        {
            var arr = p.GetSFSArray("seats") ?? p.GetSFSArray("bets") ?? new SFSArray();
            string group = p.GetText("group") ?? "";
            var list = new List<(string, int, string)>();
            foreach (ISFSObject o in arr)
                list.Add((o.GetText("seat"), o.GetInt("bet"), o.GetText("groupId") ?? o.GetText("group") ?? group));
            return list;
        }

        SFSArray SeatArr(Session s, IEnumerable<string> seats) => Arr(seats.Distinct().Select(x => Obj("seat", x, "bet", SeatTotal(s, x))));

        // bet {seat, bet}; betarr {seats}; clrsb {seat}; clrmb {seats}; clear; double; reBet; randomBet {count?, bet?}.
        // Replies carry balance Float, inplay Int and the seats touched as {seat Text, bet Int = the seat's stake now}.
        void BetCommand(Session s, string cmd, ISFSObject p)
        {
            if (s.Room == null) return;
            string error = null;
            SFSObject reply = new SFSObject();
            List<(string seat, int chips, string group)> bets;
            switch (cmd)
            {
                case "bet":
                    string seat = p.GetText("seat");
                    error = Place(s, new List<(string, int, string)> { (seat, p.GetInt("bet"), p.GetText("group") ?? "") });
                    reply = Obj("seat", seat, "bet", SeatTotal(s, seat));
                    break;
                case "betarr":
                    bets = ReadSeats(p);
                    error = Place(s, bets);
                    reply = Obj("bets", SeatArr(s, bets.Select(b => b.seat)));
                    break;
                case "double":
                    error = Place(s, s.Stakes.Select(kv => (kv.Key, kv.Value.Sum(), "")).ToList());
                    reply = Obj("seats", SeatArr(s, s.Stakes.Keys));
                    break;
                case "reBet":
                    error = s.LastBets.Count == 0 ? null : Place(s, s.LastBets);
                    reply = Obj("seats", SeatArr(s, s.LastBets.Select(b => b.seat)));
                    break;
                case "randomBet":
                    int count = p.ContainsKey("count") ? p.GetInt("count") : 1, chips = p.ContainsKey("bet") ? p.GetInt("bet") : 1;
                    var r = s.Room;
                    bets = Enumerable.Range(0, count).Select(_ => (r.Kind == "RT" ? rng.Next(37).ToString() : rng.Next((int)Math.Pow(10, r.Digits)).ToString("D" + r.Digits), chips, "")).ToList();
                    error = Place(s, bets);
                    reply = Obj("bets", SeatArr(s, bets.Select(b => b.seat)));
                    break;
                case "clrsb":
                case "clrmb":
                case "clear":
                    if (s.Room.Phase != Phase.Betting) { error = "closed"; break; }
                    if (cmd == "clear") foreach (var k in s.Stakes.Keys.ToList()) Remove(s, k, SeatTotal(s, k));
                    if (cmd == "clrsb")
                    {
                        string st = p.GetText("seat") ?? p.GetText("seatno");
                        Remove(s, st, 0);
                        reply = Obj("seatno", st, "bet", SeatTotal(s, st));
                    }
                    if (cmd == "clrmb")
                    {
                        bets = ReadSeats(p);
                        foreach (var b in bets) Remove(s, b.seat, b.chips);
                        reply = Obj("bets", SeatArr(s, bets.Select(b => b.seat)));
                    }
                    break;
                default:
                    return;
            }
            if (error != null) { s.Ext("bet_error", Obj("error", error, "balance", s.Record.Balance, "inplay", s.InPlay)); return; }
            reply.PutFloat("balance", (float)s.Record.Balance);
            reply.PutInt("inplay", s.InPlay);
            s.Ext(cmd, reply);
        }

        // ---- tickets of print play
        TicketRecord OwnTicket(Session s, ISFSObject p)
        {
            long id = p.ContainsKey("ticket_id") ? p.GetLong("ticket_id") : 0;
            return Store.Tickets.FirstOrDefault(t => t.TicketId == id && t.User == s.Record.Name);
        }

        // claim_ticket {ticket_id Long}: a drawn, winning, unclaimed ticket credits its win; else ticket_id 0.
        void ClaimTicket(Session s, ISFSObject p)
        {
            var t = OwnTicket(s, p);
            bool ok = t != null && t.Drawn && t.Won > 0 && !t.Claimed && !t.Cancelled;
            if (ok) { t.Claimed = true; s.Record.Balance += t.Won; }
            s.Ext("claim_ticket", Obj("ticket_id", ok ? t.TicketId : 0L, "balance", s.Record.Balance));
        }

        // delete {ticket_id Long}: a ticket not drawn yet is cancelled and refunded; else ticket_id 0.
        void DeleteTicket(Session s, ISFSObject p)
        {
            var t = OwnTicket(s, p);
            bool ok = t != null && !t.Drawn && !t.Cancelled;
            if (ok) { t.Cancelled = true; s.Record.Balance += t.Played; t.EndChips = s.Record.Balance; }
            s.Ext("delete", Obj("ticket_id", ok ? t.TicketId : 0L, "balance", s.Record.Balance));
        }

        // claim_today_tickets {from_date, to_date Long: ms since 1970, local days, both included; absent: all}.
        void ClaimToday(Session s, ISFSObject p)
        {
            DateTime from = DateTime.MinValue, to = DateTime.MaxValue;
            if (p.ContainsKey("from_date") && p.ContainsKey("to_date"))
            {
                from = new DateTime(1970, 1, 1).AddMilliseconds(p.GetLong("from_date")).Date;
                to = new DateTime(1970, 1, 1).AddMilliseconds(p.GetLong("to_date")).Date.AddDays(1);
            }
            foreach (var t in Store.Tickets.Where(t => t.User == s.Record.Name && t.Drawn && t.Won > 0 && !t.Claimed && !t.Cancelled && t.TicketTime >= from && t.TicketTime < to))
            {
                t.Claimed = true;
                s.Record.Balance += t.Won;
            }
            s.Ext("claim_today_tickets", Obj("balance", s.Record.Balance));
        }
    }
}
