// Stand-in for the game's servers (not the real server): the users, tickets and draws that the
// SmartFox side records and the HTTP side reports. Shared by both sides, kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GameServer
{
    public class Settings
    {
        public string Host = Env("GS_HOST", "127.0.0.1");
        public int SfsPort = 9941;
        public int HttpPort = 8051;
        public string Zone = "PelriFen";
        public int RoundSeconds = int.Parse(Env("GS_ROUND_SECONDS", "60"));
        public string Draw = Env("GS_DRAW", "");            // empty: a random draw of the room's kind
        public string Version = Env("GS_VERSION", "1.0");
        public string BulletinMessage = Env("GS_BULLETIN", "Welcome! Good luck.");
        public bool BulletinActive = Env("GS_BULLETIN_ACTIVE", "true") == "true";
        public string DataFile = Env("GS_DATA", Path.Combine(AppContext.BaseDirectory, "users.txt"));
        // SmartFox side: "1" = no power spin; a number = that multiplier every round; "random" = 1, 2 or 3
        public string PowerSpin = Env("GS_POWER_SPIN", "1");
        public double SingleBetLimit = 1000, DoubleBetLimit = 1000, TripleBetLimit = 1000;   // per seat, by section 1/2/3
        public int PongDelayMs = int.Parse(Env("GS_PONG_DELAY_MS", "0"));                    // delays lag-monitor pongs

        static string Env(string name, string fallback) => Environment.GetEnvironmentVariable(name) ?? fallback;
    }

    public class UserRecord
    {
        public string Name, Password, DeviceType, Rooms;
        public int SpinType;
        public double Balance;
        public bool AutoClaim;
    }

    public class BetRecord
    {
        public string Group = "", Seat;
        public int Chips;
        public double Prize;
    }

    public class TicketRecord
    {
        public long TicketId, GameId;
        public string User, Room, DeviceType, LuckyNo = "";
        public int TimerType, Played, Bonus = 1;
        public double Won, StartChips, EndChips;
        public bool Claimed, Cancelled, Drawn;
        public DateTime TicketTime, DrawTime;
        public List<BetRecord> Bets = new List<BetRecord>();
    }

    public class DrawRecord
    {
        public string Room, LuckyNo;
        public long GameId;
        public int Bonus = 1;
        public DateTime Time;
    }

    public class Store
    {
        public readonly object Lock = new object();
        public readonly Dictionary<string, UserRecord> Users = new Dictionary<string, UserRecord>();
        public readonly List<TicketRecord> Tickets = new List<TicketRecord>();
        public readonly List<DrawRecord> Draws = new List<DrawRecord>();

        // one user a line: name password balance rooms(comma-separated) dtype stype
        public void LoadUsers(string file)
        {
            foreach (var line in File.ReadAllLines(file).Where(l => l.Trim().Length > 0 && !l.StartsWith("#")))
            {
                var f = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                Users[f[0]] = new UserRecord { Name = f[0], Password = f[1], Balance = double.Parse(f[2], System.Globalization.CultureInfo.InvariantCulture), Rooms = f[3], DeviceType = f[4], SpinType = int.Parse(f[5]) };
            }
        }
    }
}
