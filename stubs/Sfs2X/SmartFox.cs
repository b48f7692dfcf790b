// Stand-in for the SmartFox client API (not the real library): the client, its events and config, over loopback TCP
// (one typed-JSON SFSObject a line, see Data.cs; message shapes in Requests.cs and HandleMessage below).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace Sfs2X.Core
{
    public delegate void EventListenerDelegate(BaseEvent evt);

    public class BaseEvent
    {
        public string Type;
        public Dictionary<string, object> Params;
        public BaseEvent(string type, Dictionary<string, object> args = null) { Type = type; Params = args ?? new Dictionary<string, object>(); }
    }

    public class SFSEvent : BaseEvent
    {
        public SFSEvent(string type, Dictionary<string, object> args = null) : base(type, args) { }
        /// <summary>
        /// These two are never raised here, because this stub has no LoadConfig. The library raises
        /// them after loading a config file.
        /// </summary>
        public const string CONFIG_LOAD_SUCCESS = "configLoadSuccess";
        public const string CONFIG_LOAD_FAILURE = "configLoadFailure";
        public const string CONNECTION = "connection";
        public const string CONNECTION_LOST = "connectionLost";
        public const string PING_PONG = "pingPong";
        public const string LOGIN = "login";
        public const string LOGIN_ERROR = "loginError";
        public const string LOGOUT = "logout";
        public const string ROOM_JOIN = "roomJoin";
        public const string ROOM_JOIN_ERROR = "roomJoinError";
        public const string USER_VARIABLES_UPDATE = "userVariablesUpdate";
        public const string USER_EXIT_ROOM = "userExitRoom";
        public const string EXTENSION_RESPONSE = "extensionResponse";
    }
}

namespace Sfs2X.Util
{
    public class ConfigData
    {
        public string Host = "127.0.0.1";
        public int Port = 9933;
        public string Zone;
        public bool Debug;
        /// <summary>
        /// This stub never reads Debug or UseBlueBox and has no BlueBox fallback. The library can
        /// tunnel over HTTP when the socket connection fails.
        /// </summary>
        public bool UseBlueBox;
    }

    public static class SFSErrorCodes
    {
        static readonly Dictionary<int, string> messages = new Dictionary<int, string>();
        public static void SetErrorMessage(int code, string message) { lock (messages) messages[code] = message; }
        public static string GetErrorMessage(int code) { lock (messages) return messages.TryGetValue(code, out var m) ? m : null; }
    }
}

namespace Sfs2X
{
    public class SmartFox
    {
        public bool ThreadSafeMode = true;
        public ConfigData Config;
        public bool IsConnected { get; private set; }
        public bool IsConnecting { get; private set; }
        /// <summary>
        /// Always false in this stub, which has no UDP. The library reports true once InitUDP has
        /// succeeded.
        /// </summary>
        public bool UdpInited => false;
        public string CurrentZone { get; private set; }
        public User MySelf { get; private set; }
        public Room LastJoinedRoom { get; private set; }
        public List<Room> JoinedRooms = new List<Room>();
        public UserManager UserManager { get; } = new UserManager();

        readonly Dictionary<string, List<EventListenerDelegate>> listeners = new Dictionary<string, List<EventListenerDelegate>>();
        readonly Queue<BaseEvent> queue = new Queue<BaseEvent>();
        readonly object writeLock = new object();
        TcpClient client;
        StreamWriter writer;
        bool manualDisconnect;
        Timer lagTimer;
        readonly Stopwatch pingWatch = new Stopwatch();

        // The same handler added twice for one event is kept once.
        public void AddEventListener(string type, EventListenerDelegate listener)
        {
            lock (listeners)
            {
                if (!listeners.TryGetValue(type, out var l)) listeners[type] = l = new List<EventListenerDelegate>();
                if (!l.Contains(listener)) l.Add(listener);
            }
        }
        public void RemoveEventListener(string type, EventListenerDelegate listener) { lock (listeners) if (listeners.TryGetValue(type, out var l)) l.Remove(listener); }
        public void RemoveAllEventListeners() { lock (listeners) listeners.Clear(); }

        // Ignored while connected or connecting. A host that is not loopback fails like an unreachable one.
        public void Connect(ConfigData cfg)
        {
            if (IsConnected || IsConnecting) return;
            Config = cfg;
            IsConnecting = true;
            manualDisconnect = false;
            new Thread(() => ConnectAndRead(cfg.Host, cfg.Port)) { IsBackground = true }.Start();
        }

        void ConnectAndRead(string host, int port)
        {
            TcpClient c = new TcpClient();
            try
            {
                if (host != "localhost" && !(IPAddress.TryParse(host, out var ip) && IPAddress.IsLoopback(ip)))
                    throw new IOException("only loopback hosts are allowed: " + host);
                c.Connect(host, port);
                client = c;
                writer = new StreamWriter(c.GetStream(), new UTF8Encoding(false)) { AutoFlush = true };
                IsConnected = true;
                IsConnecting = false;
                Raise(SFSEvent.CONNECTION, "success", true);
            }
            catch (Exception e)
            {
                c.Dispose();
                IsConnecting = false;
                Raise(SFSEvent.CONNECTION, "success", false, "errorMessage", e.Message);
                return;
            }
            try
            {
                var reader = new StreamReader(c.GetStream(), Encoding.UTF8);
                string line;
                while ((line = reader.ReadLine()) != null)
                    if (line.Length > 0) HandleMessage(SFSObject.FromJsonText(line));
            }
            catch (Exception) { }
            Lost(manualDisconnect ? "manual" : "unknown");
        }

        void Lost(string reason)
        {
            lock (writeLock)
            {
                if (!IsConnected) return;
                IsConnected = false;
            }
            lagTimer?.Dispose(); lagTimer = null;
            try { client?.Dispose(); } catch (Exception) { }
            MySelf = null; LastJoinedRoom = null; CurrentZone = null;
            lock (JoinedRooms) JoinedRooms.Clear();
            UserManager.Clear();
            Raise(SFSEvent.CONNECTION_LOST, "reason", reason);
        }

        public void Disconnect()
        {
            manualDisconnect = true;
            Lost("manual");
        }

        public void Send(IRequest request)
        {
            var msg = request.Message;
            if (request is LoginRequest && string.IsNullOrEmpty(msg.GetText("zone"))) msg.PutText("zone", Config?.Zone ?? "");
            SendRaw(msg);
        }

        void SendRaw(SFSObject msg)
        {
            lock (writeLock)
            {
                if (!IsConnected) return;
                try { writer.WriteLine(msg.ToJsonText()); } catch (Exception) { }
            }
        }

        // Sends a ping now and every interval seconds; each pong raises PING_PONG with lagValue (int ms).
        public void EnableLagMonitor(bool enabled, int interval = 4, int queueSize = 10)
        {
            lagTimer?.Dispose(); lagTimer = null;
            if (!enabled) return;
            lagTimer = new Timer(_ =>
            {
                var ping = new SFSObject();
                ping.PutText("t", "ping");
                pingWatch.Restart();
                SendRaw(ping);
            }, null, 0, interval * 1000);
        }

        public void ProcessEvents()
        {
            while (true)
            {
                BaseEvent e;
                lock (queue) { if (queue.Count == 0) return; e = queue.Dequeue(); }
                Dispatch(e);
            }
        }

        void Raise(string type, params object[] kv)
        {
            var p = new Dictionary<string, object>();
            for (int i = 0; i < kv.Length; i += 2) p[(string)kv[i]] = kv[i + 1];
            var e = new SFSEvent(type, p);
            if (ThreadSafeMode) { lock (queue) queue.Enqueue(e); }
            else Dispatch(e);
        }

        void Dispatch(BaseEvent e)
        {
            EventListenerDelegate[] l;
            lock (listeners) l = listeners.TryGetValue(e.Type, out var list) ? list.ToArray() : new EventListenerDelegate[0];
            foreach (var d in l) d(e);
        }

        SFSUser ReadUser(ISFSObject o)
        {
            int id = o.GetInt("id");
            var u = UserManager.GetUserById(id) as SFSUser ?? new SFSUser(id, o.GetText("name"));
            var vars = (SFSObject)o.GetSFSObject("vars");
            if (vars != null)
                foreach (var k in vars.GetKeys()) u.SetVariable(new UserVariable(k, vars.GetData(k).Data));
            return u;
        }

        // Server messages: login {user}, login_error {code, message}, uvars {user}, join {room}, join_error {message},
        // exit {room, user}, logout, ext {cmd, params}, pong. State changes here; events wait for ProcessEvents.
        void HandleMessage(SFSObject m)
        {
            switch (m.GetText("t"))
            {
                case "login":
                    {
                        var me = ReadUser(m.GetSFSObject("user"));
                        me.IsItMe = true;
                        UserManager.AddUser(me);
                        MySelf = me;
                        CurrentZone = m.GetText("zone");
                        Raise(SFSEvent.LOGIN, "user", me, "zone", CurrentZone);
                        break;
                    }
                case "login_error":
                    {
                        short code = (short)m.GetInt("code");
                        string text = SFSErrorCodes.GetErrorMessage(code) ?? m.GetText("message");
                        Raise(SFSEvent.LOGIN_ERROR, "errorCode", code, "errorMessage", text);
                        break;
                    }
                case "uvars":
                    {
                        var u = ReadUser(m.GetSFSObject("user"));
                        // Only user is passed. The library's event also carries changedVars, the
                        // names of the variables that changed.
                        Raise(SFSEvent.USER_VARIABLES_UPDATE, "user", u);
                        break;
                    }
                case "join":
                    {
                        var room = Room.FromSFS(m.GetSFSObject("room"));
                        lock (JoinedRooms) { JoinedRooms.RemoveAll(r => r.Id == room.Id); JoinedRooms.Add(room); }
                        LastJoinedRoom = room;
                        Raise(SFSEvent.ROOM_JOIN, "room", room);
                        break;
                    }
                case "join_error":
                    // errorCode is always 0 in this stub. The library passes the server's code.
                    Raise(SFSEvent.ROOM_JOIN_ERROR, "errorMessage", m.GetText("message"), "errorCode", (short)0);
                    break;
                case "exit":
                    {
                        var room = Room.FromSFS(m.GetSFSObject("room"));
                        var uo = m.GetSFSObject("user");
                        User user = UserManager.GetUserById(uo.GetInt("id")) ?? new SFSUser(uo.GetInt("id"), uo.GetText("name"));
                        if (user.IsItMe)
                            lock (JoinedRooms)
                            {
                                JoinedRooms.RemoveAll(r => r.Id == room.Id);
                                LastJoinedRoom = JoinedRooms.Count > 0 ? JoinedRooms[JoinedRooms.Count - 1] : null;
                            }
                        Raise(SFSEvent.USER_EXIT_ROOM, "room", room, "user", user);
                        break;
                    }
                case "logout":
                    MySelf = null; LastJoinedRoom = null; CurrentZone = null;
                    lock (JoinedRooms) JoinedRooms.Clear();
                    UserManager.Clear();
                    Raise(SFSEvent.LOGOUT);
                    break;
                case "ext":
                    Raise(SFSEvent.EXTENSION_RESPONSE, "cmd", m.GetText("cmd"), "params", (SFSObject)m.GetSFSObject("params"));
                    break;
                case "pong":
                    // lagValue is one sample: the time since the latest ping was sent, with no
                    // averaging, so queueSize in EnableLagMonitor is ignored. The library reports
                    // the mean of the last queueSize round trips.
                    Raise(SFSEvent.PING_PONG, "lagValue", (int)pingWatch.ElapsedMilliseconds);
                    break;
            }
        }
    }
}
