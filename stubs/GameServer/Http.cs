// Stand-in for the game's HTTP server (not the real server): version, bulletin, build download and
// the report pages, built from the tickets and draws that the SmartFox side records in Store.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>
        /// Answers HTTP/1.1 requests over a plain TCP listener: each accepted connection gets its
        /// own task, which reads only the request line, takes the target between its first and last
        /// space and never looks at the method or the headers. Handle matches the path exactly
        /// (slashes trimmed, doubled slashes merged) against the version, the bulletin, the build
        /// download and the report table. Every response closes the connection. Report rows are
        /// read from Store under Store.Lock, and only when the username query value names a key of
        /// Store.Users; any other username gets the empty page.
        /// </summary>
        TcpListener httpListener;

        // A plain TCP responder: the client sends query values unencoded (NOWUTC holds a space),
        // which HttpListener rejects, so the request line is split on its first and last space.
        partial void StartHttp()
        {
            var l = new TcpListener(IPAddress.Parse(Settings.Host), Settings.HttpPort);
            l.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            l.Start();
            httpListener = l;
            Task.Run(async () =>
            {
                try { while (true) { var c = await l.AcceptTcpClientAsync(); _ = Task.Run(() => HttpPages.Serve(this, c)); } }
                catch (Exception) { }   // listener stopped
            });
        }

        partial void StopHttp()
        {
            httpListener?.Stop();
            httpListener = null;
        }
    }

    // The pages, kept out of Server so that their names do not meet the SmartFox side's.
    static class HttpPages
    {
        const int PageSize = 100;
        const string EmptyPage = "{\"totalCount\":0,\"data\":[]}";

        public static void Serve(Server srv, TcpClient c)
        {
            using (c)
            {
                try
                {
                    c.ReceiveTimeout = 5000;
                    var s = c.GetStream();
                    string line = ReadHead(s).Split("\r\n")[0];
                    int a = line.IndexOf(' '), b = line.LastIndexOf(' ');
                    string target = b > a ? line.Substring(a + 1, b - a - 1) : "";
                    (string status, string type, byte[] body) r;
                    try { r = Handle(srv, target); }
                    catch (Exception e) { Console.WriteLine("http error: " + e.Message); r = ("500 Internal Server Error", "application/json", Encoding.UTF8.GetBytes(EmptyPage)); }
                    var head = $"HTTP/1.1 {r.status}\r\nContent-Type: {r.type}\r\nContent-Length: {r.body.Length}\r\nConnection: close\r\n\r\n";
                    s.Write(Encoding.ASCII.GetBytes(head));
                    s.Write(r.body);
                }
                catch (IOException) { }
                catch (SocketException) { }
            }
        }

        static string ReadHead(Stream s)
        {
            var sb = new StringBuilder();
            var buf = new byte[4096];
            int n;
            while (sb.Length < 16384 && !sb.ToString().Contains("\r\n\r\n") && (n = s.Read(buf, 0, buf.Length)) > 0)
                sb.Append(Encoding.UTF8.GetString(buf, 0, n));
            return sb.ToString();
        }

        static (string, string, byte[]) Handle(Server srv, string target)
        {
            int scheme = target.IndexOf("://");
            if (scheme >= 0) { int slash = target.IndexOf('/', scheme + 3); target = slash < 0 ? "" : target.Substring(slash); }
            int qm = target.IndexOf('?');
            string path = Uri.UnescapeDataString(qm < 0 ? target : target.Substring(0, qm)).Trim('/');
            while (path.Contains("//")) path = path.Replace("//", "/");
            var q = new Dictionary<string, string>();
            if (qm >= 0)
                foreach (var kv in target.Substring(qm + 1).Split('&', StringSplitOptions.RemoveEmptyEntries))
                {
                    int eq = kv.IndexOf('=');
                    q[Uri.UnescapeDataString(eq < 0 ? kv : kv.Substring(0, eq))] = eq < 0 ? "" : Uri.UnescapeDataString(kv.Substring(eq + 1));
                }

            if (path == "gameserver/gameHistoryREST/getversion")
                return Ok(Json(O(("P", ""), ("D", srv.Settings.Version), ("M", ""))));
            if (path == "pelrifen/message/index")
                return Ok(Json(O(("message", srv.Settings.BulletinMessage), ("active", srv.Settings.BulletinActive))));
            if (path.StartsWith("downloads/game/") && path.Length > "downloads/game/".Length)
            {
                string name = path.Substring("downloads/game/".Length);
                var text = $"stand-in build {name} version {srv.Settings.Version}\n" + new string('#', 256) + "\n";
                return ("200 OK", "application/octet-stream", Encoding.UTF8.GetBytes(text));
            }
            if (!Reports.TryGetValue(path, out var report))
                return ("404 Not Found", "application/json", Encoding.UTF8.GetBytes(EmptyPage));
            lock (srv.Store.Lock)
                return Ok(srv.Store.Users.ContainsKey(Get(q, "username") ?? "") ? report(srv.Store, q) : EmptyPage);
        }

        static (string, string, byte[]) Ok(string json) => ("200 OK", "application/json", Encoding.UTF8.GetBytes(json));

        // ---- reports: path -> page of rows (called under Store.Lock) ----

        static readonly Dictionary<string, Func<Store, Dictionary<string, string>, string>> Reports = new()
        {
            ["pelrifen/printerGameResultREST/index"] = (s, q) => TicketPage(s, q, "game", IsPrint),
            ["pelrifen/printerGameResultREST/unclaimedList"] = (s, q) => TicketPage(s, q, "game", t => IsPrint(t) && !t.Claimed && !t.Cancelled && (!t.Drawn || t.Won > 0)),
            ["pelrifen/gameHistoryREST/index"] = (s, q) => TicketPage(s, q, "gameName", t => t.Drawn),
            ["pelrifen/gameHistoryREST/playerGamesNew"] = (s, q) => TicketPage(s, q, null, t => true),
            ["pelrifen/printerGameResultREST/listTodayGames"] = (s, q) => DrawPage(s, q),
        };

        static bool IsPrint(TicketRecord t) => t.DeviceType == "P" || t.DeviceType == "MP";

        static string TicketPage(Store store, Dictionary<string, string> q, string gameKey, Func<TicketRecord, bool> keep)
        {
            string user = Get(q, "username"), game = gameKey == null ? null : Get(q, gameKey);
            var (from, to) = Range(q);
            var rows = store.Tickets.Where(t => t.User == user && (string.IsNullOrEmpty(game) || t.Room == game)
                    && t.TicketTime.Date >= from && t.TicketTime.Date <= to && keep(t))
                .OrderByDescending(t => t.TicketTime).ThenByDescending(t => t.TicketId).ToList();
            return Page(q, rows.Count, rows.Select(TicketRow));
        }

        static string DrawPage(Store store, Dictionary<string, string> q)
        {
            string game = Get(q, "game");
            var (from, to) = Range(q);
            var rows = store.Draws.Where(d => d.Room == game && d.Time.Date >= from && d.Time.Date <= to)
                .OrderByDescending(d => d.Time).ThenByDescending(d => d.GameId).ToList();
            return Page(q, rows.Count, rows.Select(d => (object)O(("spinTime", Stamp(d.Time)), ("luckyNo", d.LuckyNo ?? ""),
                ("bonusSpinVal", Math.Max(1, d.Bonus)), ("gameId", d.GameId))));
        }

        static string Page(Dictionary<string, string> q, int total, IEnumerable<object> rows)
        {
            int.TryParse(Get(q, "offset"), out int offset);
            return Json(O(("totalCount", total), ("data", rows.Skip(Math.Max(0, offset)).Take(PageSize).ToList())));
        }

        // One row shape for every ticket report: the union of the keys that InfoPanel (history,
        // unclaimed, summary) and InfoPanelNormal (history, summary) read.
        static object TicketRow(TicketRecord t) => O(
            ("ticketId", t.TicketId), ("gameId", t.GameId),
            ("playedChips", t.Played), ("winChips", t.Won),
            ("claimed", t.Claimed), ("cancelled", t.Cancelled), ("bonusSpin", t.Bonus > 1),
            ("stokezPoints", 0.0), ("galrilixPoints", 0.0),
            ("luckyNo", t.LuckyNo ?? ""), ("bonusSpinVal", Math.Max(1, t.Bonus)),
            ("spinTime", Stamp(t.DrawTime)), ("ticketTime", Stamp(t.TicketTime)),
            ("startChips", t.StartChips), ("endChips", t.EndChips),
            ("deviceType", IsPrint(t) ? "P" : "D"), ("gameType", t.TimerType), ("gameName", GameName(t.Room)),
            ("bets", t.Bets.Where(b => string.IsNullOrEmpty(b.Group))
                .Select(b => (object)O(("seatNo", b.Seat ?? ""), ("chips", b.Chips), ("prize", b.Prize))).ToList()),
            ("groupBets", t.Bets.Where(b => !string.IsNullOrEmpty(b.Group))
                .Select(b => (object)O(("group", b.Group), ("seatNo", b.Seat ?? ""), ("chips", b.Chips), ("prize", b.Prize))).ToList()));

        static string GameName(string room) =>
            room == null ? "" :
            room.StartsWith("TC") ? "TRIPLE CHANCE TIMER" :
            room.StartsWith("DC") ? "DOUBLE CHANCE TIMER" :
            room.StartsWith("STW") ? "SPIN THE WHEEL TIMER" :
            room.StartsWith("RT") ? "ROULETTE TIMER" : room;

        // ---- query values ----

        static string Get(Dictionary<string, string> q, string key) => q.TryGetValue(key, out var v) ? v : null;

        // fromDate/toDate (else time) are epoch-ms of a local midnight counted as UTC; anything
        // else (missing, empty, NOWUTC "yyyy-MM-dd HH:mm:ss.fff", garbage) means today.
        static (DateTime, DateTime) Range(Dictionary<string, string> q) =>
            (Day(Get(q, "fromDate") ?? Get(q, "time")), Day(Get(q, "toDate") ?? Get(q, "time")));

        static DateTime Day(string v) =>
            long.TryParse(v, out long ms) && ms >= 0 && ms < 253402300800000L
                ? DateTimeOffset.FromUnixTimeMilliseconds(ms).UtcDateTime.Date : DateTime.Today;

        static string Stamp(DateTime t) => t == default ? "" : t.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

        // ---- a small JSON writer: doubles always carry a decimal point, strings are never null ----

        static (string, object)[] O(params (string, object)[] kv) => kv;

        static string Json(object v) { var sb = new StringBuilder(); Write(sb, v); return sb.ToString(); }

        static void Write(StringBuilder sb, object v)
        {
            switch (v)
            {
                case (string, object)[] o:
                    sb.Append('{');
                    for (int i = 0; i < o.Length; i++) { if (i > 0) sb.Append(','); Write(sb, o[i].Item1); sb.Append(':'); Write(sb, o[i].Item2); }
                    sb.Append('}');
                    break;
                case List<object> a:
                    sb.Append('[');
                    for (int i = 0; i < a.Count; i++) { if (i > 0) sb.Append(','); Write(sb, a[i]); }
                    sb.Append(']');
                    break;
                case bool b: sb.Append(b ? "true" : "false"); break;
                case double d: sb.Append(d.ToString("0.0###", CultureInfo.InvariantCulture)); break;
                case int or long: sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture)); break;
                default:
                    sb.Append('"');
                    foreach (char ch in v as string ?? "")
                        sb.Append(ch == '"' || ch == '\\' ? "\\" + ch : ch < ' ' ? $"\\u{(int)ch:x4}" : ch.ToString());
                    sb.Append('"');
                    break;
            }
        }
    }
}
