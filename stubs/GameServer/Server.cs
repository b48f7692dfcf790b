// Stand-in for the game's SmartFox server (not the real server): zone PelriFen on 127.0.0.1:9941, one typed-JSON
// SFSObject a line (the Sfs2X stand-in's wire). Sessions, login, rooms, init; rounds and bets are in Game.cs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

namespace GameServer
{
    /// <summary>
    /// Accepts SmartFox-side connections and gives each its own thread, which reads one message per
    /// line. Ping is answered outside the lock, after PongDelayMs when that is above zero. Every
    /// other request runs under Store.Lock, so Session state, sessions and Store change under that
    /// one lock. A session logs in first and then joins the lobby; JoinRoom puts it in a game room,
    /// and Extension sends every unrecognised command on to BetCommand. When the connection ends,
    /// LeaveGame returns the stakes still in play before the session is removed.
    /// </summary>
    public class Session
    {
        public TcpClient Client;
        public StreamWriter Writer;
        public SFSUser User;                 // set while logged in
        public UserRecord Record;
        public GameRoom Room;                // the game room joined, or null
        public bool Print;                   // joined with game_type "P"
        public int TimerType;
        public readonly Dictionary<string, List<int>> Stakes = new Dictionary<string, List<int>>();   // seat -> stakes, in order
        public readonly Dictionary<string, string> Groups = new Dictionary<string, string>();
        public List<(string seat, int chips, string group)> LastBets = new List<(string, int, string)>();
        public double StartBalance;

        public int InPlay => Stakes.Values.Sum(l => l.Sum());

        public void Send(SFSObject msg)
        {
            lock (this)
                try { Writer.WriteLine(msg.ToJsonText()); } catch (Exception) { }
        }
        public void Ext(string cmd, SFSObject p) => Send(Server.Obj("t", "ext", "cmd", cmd, "params", p));
    }

    public partial class Server
    {
        public Settings Settings;
        public Store Store = new Store();
        public readonly Room Lobby = new Room { Id = 1, Name = "Lobby", IsGame = false };
        public readonly Dictionary<string, GameRoom> Rooms = new Dictionary<string, GameRoom>();
        readonly List<Session> sessions = new List<Session>();
        TcpListener listener;
        volatile bool running;
        int nextUserId = 1;

        partial void StartHttp();   // implemented by Http.cs (the HTTP side on 8051), when present
        partial void StopHttp();

        public Server(Settings s) { Settings = s; }

        public void Start()
        {
            if (Store.Users.Count == 0 && File.Exists(Settings.DataFile)) Store.LoadUsers(Settings.DataFile);
            listener = new TcpListener(IPAddress.Parse(Settings.Host), Settings.SfsPort);
            listener.Start();
            running = true;
            int id = 2;
            foreach (var name in new[] { "TC1", "DC1", "STW1", "RT5", "RT6" })
                Rooms[name] = new GameRoom(new Room { Id = id++, Name = name, IsGame = true });
            lock (Store.Lock) foreach (var r in Rooms.Values) NewRound(r);
            new Thread(AcceptLoop) { IsBackground = true }.Start();
            new Thread(TickLoop) { IsBackground = true }.Start();
            StartHttp();
        }

        public void Stop()
        {
            running = false;
            listener?.Stop();
            lock (Store.Lock) foreach (var s in sessions.ToArray()) s.Client.Close();
            StopHttp();
        }

        // Closes a logged-in user's connection, as a dropped link does (tests).
        public void Drop(string userName)
        {
            lock (Store.Lock) foreach (var s in sessions.ToArray()) if (s.Record?.Name == userName) s.Client.Close();
        }

        // An operator's adjustment ("adjust_points") or transfer ("transfer_points") of a user's points.
        public void MovePoints(string userName, string cmd, int points)
        {
            lock (Store.Lock)
                foreach (var s in sessions.ToArray())
                    if (s.Record?.Name == userName)
                    {
                        s.Record.Balance += points;
                        s.Ext(cmd, Obj(cmd, (float)points));
                    }
        }

        // The server stops a game: every player in the room gets "stop".
        public void StopGame(string room)
        {
            lock (Store.Lock)
                if (Rooms.TryGetValue(room, out var r))
                    foreach (var s in InRoom(r)) s.Ext("stop", new SFSObject());
        }

        // Whether a connection is still logged in (tests wait until the previous test's session is gone).
        public bool AnyLoggedIn() { lock (Store.Lock) return sessions.Any(s => s.Record != null); }

        // ---- helpers: SFSObject from key/value pairs (int Int, long Long, float/double Float, bool Bool, string Text)
        public static SFSObject Obj(params object[] kv)
        {
            var o = new SFSObject();
            for (int i = 0; i < kv.Length; i += 2)
            {
                string k = (string)kv[i];
                switch (kv[i + 1])
                {
                    case int v: o.PutInt(k, v); break;
                    case long v: o.PutLong(k, v); break;
                    case float v: o.PutFloat(k, v); break;
                    case double v: o.PutFloat(k, (float)v); break;
                    case bool v: o.PutBool(k, v); break;
                    case string v: o.PutText(k, v); break;
                    case ISFSArray v: o.PutSFSArray(k, v); break;
                    case ISFSObject v: o.PutSFSObject(k, v); break;
                }
            }
            return o;
        }
        public static SFSArray Arr(IEnumerable<SFSObject> items)
        {
            var a = new SFSArray();
            foreach (var o in items) a.AddSFSObject(o);
            return a;
        }

        // ---- connections
        void AcceptLoop()
        {
            while (running)
            {
                TcpClient c;
                try { c = listener.AcceptTcpClient(); } catch (Exception) { return; }
                var s = new Session { Client = c, Writer = new StreamWriter(c.GetStream(), new UTF8Encoding(false)) { AutoFlush = true } };
                lock (Store.Lock) sessions.Add(s);
                new Thread(() => ReadLoop(s)) { IsBackground = true }.Start();
            }
        }

        void ReadLoop(Session s)
        {
            try
            {
                var reader = new StreamReader(s.Client.GetStream(), Encoding.UTF8);
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Length == 0) continue;
                    var m = SFSObject.FromJsonText(line);
                    if (m.GetText("t") == "ping") { Pong(s); continue; }
                    lock (Store.Lock)
                    {
                        try { Handle(s, m); }
                        catch (Exception e) { Console.WriteLine("GameServer: request " + line + " failed: " + e.Message); }
                    }
                }
            }
            catch (Exception) { }
            lock (Store.Lock)
            {
                LeaveGame(s, false);
                s.User = null; s.Record = null;
                sessions.Remove(s);
            }
            s.Client.Close();
        }

        void Pong(Session s)
        {
            if (Settings.PongDelayMs <= 0) s.Send(Obj("t", "pong"));
            else Task.Delay(Settings.PongDelayMs).ContinueWith(_ => s.Send(Obj("t", "pong")));
        }

        void Handle(Session s, SFSObject m)
        {
            switch (m.GetText("t"))
            {
                case "login": Login(s, m.GetText("user"), m.GetText("pass"), m.GetSFSObject("params")); break;
                case "logout":
                    if (s.Record == null) return;
                    LeaveGame(s, false);
                    s.User = null; s.Record = null;
                    s.Send(Obj("t", "logout"));
                    break;
                case "leave":
                    if (s.Room != null && m.GetInt("room") == s.Room.Room.Id) LeaveGame(s, true);
                    else if (s.User != null && m.GetInt("room") == Lobby.Id) s.Send(Obj("t", "exit", "room", Lobby.ToSFS(), "user", s.User.ToSFS()));
                    break;
                case "ext":
                    if (s.Record != null) Extension(s, m.GetText("cmd"), m.GetSFSObject("params") ?? new SFSObject());
                    break;
            }
        }

        // ---- login: 200 empty, 204 version, 202 unknown user, 201 password, 203 already logged in;
        // a password change (old_password + new_password in params) answers password_change_success/_invalid.
        void Login(Session s, string name, string pass, ISFSObject p)
        {
            p ??= new SFSObject();
            string version = p.GetText("game_version");
            string oldPass = p.GetText("old_password") ?? "", newPass = p.GetText("new_password") ?? "";
            Store.Users.TryGetValue(name ?? "", out var u);
            int code = 0;
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(pass)) code = 200;
            else if (!string.IsNullOrEmpty(version) && version != Settings.Version) code = 204;
            else if (u == null) code = 202;
            else if (oldPass.Length > 0 && newPass.Length > 0)
            {
                bool ok = oldPass == u.Password;
                if (ok) u.Password = newPass;
                s.Ext(ok ? "password_change_success" : "password_change_invalid", new SFSObject());
                return;
            }
            else if (pass != u.Password) code = 201;
            else if (s.Record != null || sessions.Any(o => o.Record == u)) code = 203;
            if (code != 0)
            {
                s.Send(Obj("t", "login_error", "code", code, "message", "login error " + code));
                return;
            }
            s.Record = u;
            s.User = new SFSUser(nextUserId++, u.Name);
            s.Send(Obj("t", "login", "user", s.User.ToSFS(), "zone", Settings.Zone));
            SendUserVariables(s);
            s.Send(Obj("t", "join", "room", Lobby.ToSFS()));
        }

        void SendUserVariables(Session s)
        {
            var u = s.Record;
            s.User.SetVariable(new Sfs2X.Entities.Variables.UserVariable("name", u.Name));
            s.User.SetVariable(new Sfs2X.Entities.Variables.UserVariable("balance", u.Balance.ToString(CultureInfo.InvariantCulture)));
            s.User.SetVariable(new Sfs2X.Entities.Variables.UserVariable("rooms", u.Rooms));
            s.User.SetVariable(new Sfs2X.Entities.Variables.UserVariable("dtype", u.DeviceType));
            s.User.SetVariable(new Sfs2X.Entities.Variables.UserVariable("stype", u.SpinType));
            s.Send(Obj("t", "uvars", "user", s.User.ToSFS()));
        }

        // ---- extension commands (PRINTER_X is the printer's name for X; its params carry cmd)
        void Extension(Session s, string cmd, ISFSObject p)
        {
            if (cmd == "PRINTER_SPAWN_ME") { s.Print = true; Init(s); return; }
            if (cmd.StartsWith("PRINTER_")) cmd = p.GetText("cmd") ?? cmd.Substring(8).ToLowerInvariant();
            switch (cmd)
            {
                case "join_room": JoinRoom(s, p); break;
                case "spawnMe": Init(s); break;
                case "dummy": break;
                case "claim_ticket": ClaimTicket(s, p); break;
                case "delete": DeleteTicket(s, p); break;
                case "claim_today_tickets": ClaimToday(s, p); break;
                case "auto_claim":
                    s.Record.AutoClaim = p.ContainsKey("auto_claim") ? p.GetBool("auto_claim") : !s.Record.AutoClaim;
                    s.Ext("auto_claim", Obj("auto_claim", s.Record.AutoClaim));
                    break;
                default: BetCommand(s, cmd, p); break;
            }
        }

        // join_room {room_name, game_version, game_type "P"/"D", counter}: an assigned game room -> ROOM_JOIN;
        // otherwise the join_room reply with error_code Long (1 = not a game room, 2 = not assigned).
        void JoinRoom(Session s, ISFSObject p)
        {
            string name = p.GetText("room_name") ?? "";
            long error = !Rooms.ContainsKey(name) ? 1 : !s.Record.Rooms.Split(',').Contains(name) ? 2 : 0;
            if (error != 0) { s.Ext("join_room", Obj("error_code", error)); return; }
            LeaveGame(s, true);
            s.Room = Rooms[name];
            s.Print = p.GetText("game_type") == "P";
            s.TimerType = int.TryParse(p.GetText("counter"), out var t) ? t : 0;
            s.Send(Obj("t", "join", "room", s.Room.Room.ToSFS()));
        }

        // Leaves the game room; stakes not yet on a ticket go back to the balance, and the user's variables carry it.
        void LeaveGame(Session s, bool notify)
        {
            if (s.Room == null) return;
            int refund = s.InPlay;
            s.Record.Balance += refund;
            s.Stakes.Clear(); s.Groups.Clear();
            var room = s.Room;
            s.Room = null;
            if (notify) s.Send(Obj("t", "exit", "room", room.Room.ToSFS(), "user", s.User.ToSFS()));
            if (notify && refund > 0) SendUserVariables(s);
        }

        static string Hm(DateTime t) => t.ToString("HH:mm", CultureInfo.InvariantCulture);

        void Init(Session s)
        {
            var r = s.Room;
            if (r == null) return;
            var last = Store.Tickets.LastOrDefault(t => t.User == s.Record.Name && t.Room == r.Name && t.Drawn);
            bool claimed = last == null || last.Claimed || last.Cancelled;
            var bets = s.Stakes.Select(kv => Obj("grp_id", s.Groups.GetValueOrDefault(kv.Key, ""), "seats", kv.Key, "chips", kv.Value.Sum()));
            s.Ext("init", Obj(
                "id", s.User.Id, "psa", false, "balance", s.Record.Balance, "inPlay", s.InPlay,
                "spin_no", r.SpinNo, "sec", Math.Max(0, (int)Math.Ceiling((r.EndAt - DateTime.Now).TotalSeconds)),
                "game_time", Settings.RoundSeconds, "result", LuckyNos(r), "rules", r.Rules,
                "single_bet_limit", Settings.SingleBetLimit, "double_bet_limit", Settings.DoubleBetLimit, "triple_bet_limit", Settings.TripleBetLimit,
                "power_spin_mode", Settings.PowerSpin != "1", "power_spin_value", r.Psv,
                "prize_chips", Arr(r.Prizes.Select(kv => Obj("prize", kv.Value, "section", kv.Key))),
                "started", r.Phase != Phase.Betting, "claimed", claimed,
                "un_claimed_chips", claimed ? 0.0 : last.Won, "bets", Arr(bets),
                "game_id", r.GameId, "last_game_id", r.LastGameId, "lucky_no", r.LastDraw,
                "next_spin", Hm(r.EndAt), "auto_claim", s.Record.AutoClaim));
        }

        SFSArray LuckyNos(GameRoom r) => Arr(r.Recent.Select(d => Obj("time", Hm(d.Time), "lucky_no", d.LuckyNo, "bonus", d.Bonus)));

        IEnumerable<Session> InRoom(GameRoom r) => sessions.Where(s => s.Room == r).ToList();
    }
}
