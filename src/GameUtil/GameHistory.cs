/*
 * Holds one played game as a plain data object: the chips played and won, the balance before and
 * after (startChip, endChip), the drawn luckyNo and bonusSpinVal, and the stakes split into BetS,
 * BetD, BetT and GroupBs. The three constructors chain. The shortest sets only the round's core
 * data. The 18-argument one adds the ticket's state: id, times, claimed, cancelled, comm and
 * hasBonus. The longest adds deviceType, timerType and gameName. Any field the chosen constructor
 * does not take keeps its default of null, zero or false.
 */
using System.Collections.Generic;

namespace GameUtil
{
    public class GameHistory
    {
        public string gameId;
        public int playedChips;
        public int winChips;
        public bool claimed;
        public int ticketId;
        /// <summary>
        /// These lists start empty, but every constructor overwrites them with the caller's list
        /// reference. The list is shared with the caller, not copied, and a null argument leaves
        /// the field null.
        /// </summary>
        public List<Bets> BetS = new List<Bets>();
        public List<Bets> BetD = new List<Bets>();
        public List<Bets> BetT = new List<Bets>();
        public string luckyNo;
        public int bonusSpinVal;
        public string DrawTime;
        public string ticketTime;
        public bool cancelled;
        public double comm;
        public List<GroupBets> GroupBs = new List<GroupBets>();
        public bool hasBonus;
        public int startChip;
        public int endChip;
        public string deviceType;
        public int timerType;
        public string gameName;

        public GameHistory(int playedChips, int winChips, string gameId, int bonusSpinVal, string luckyNo, List<Bets> betS, List<Bets> betD, List<Bets> betT, List<GroupBets> groupBs, int startChip, int endChip)
        {
            this.playedChips = playedChips;
            this.winChips = winChips;
            this.gameId = gameId;
            this.bonusSpinVal = bonusSpinVal;
            this.luckyNo = luckyNo;
            BetS = betS;
            BetD = betD;
            BetT = betT;
            GroupBs = groupBs;
            this.startChip = startChip;
            this.endChip = endChip;
        }

        /// <summary>
        /// Runs the core constructor first, then fills the ticket fields. drawTime and ticketTime
        /// are kept as the strings given, unparsed.
        /// </summary>
        public GameHistory(string gameId, int playedChips, int winChips, bool claimed, int ticketId, List<Bets> betS, List<Bets> betD, List<Bets> betT, string luckyNo, int bonusSpinVal, string drawTime, string ticketTime, bool cancelled, double comm, List<GroupBets> groupBs, bool hasBonus, int startChip, int endChip)
            : this(playedChips, winChips, gameId, bonusSpinVal, luckyNo, betS, betD, betT, groupBs, startChip, endChip)
        {
            this.claimed = claimed;
            this.ticketId = ticketId;
            DrawTime = drawTime;
            this.ticketTime = ticketTime;
            this.cancelled = cancelled;
            this.comm = comm;
            this.hasBonus = hasBonus;
        }

        public GameHistory(string gameId, int playedChips, int winChips, bool claimed, int ticketId, List<Bets> betS, List<Bets> betD, List<Bets> betT, string luckyNo, int bonusSpinVal, string drawTime, string ticketTime, bool cancelled, double comm, List<GroupBets> groupBs, bool hasBonus, int startChip, int endChip, string deviceType, int timerType, string gameName)
            : this(gameId, playedChips, winChips, claimed, ticketId, betS, betD, betT, luckyNo, bonusSpinVal, drawTime, ticketTime, cancelled, comm, groupBs, hasBonus, startChip, endChip)
        {
            this.deviceType = deviceType;
            this.timerType = timerType;
            this.gameName = gameName;
        }
    }
}
