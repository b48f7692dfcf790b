/*
 * Plain data shared by the games: enums for game, device, timer and sound kinds, two exceptions
 * without data, and holders for spin history, bets, previous-round details, win breakdowns and
 * round reset values, filled through their constructors or fields.
 */
using System;
using System.Collections.Generic;

namespace GameUtil
{
    public enum GameType { TC1, DC1, STW1, STW2, JJ1, SC1, FC1, RT1, RT2, TFC1, TWC1, ABC1, ABC2, DC_AB1, LC12_1, LC10_1, LC12_2, HR1, JM1 }

    /// <summary>
    /// TICKET_PRINTER is the same value as PRINT, so the two compare equal and either name parses
    /// to it.
    /// </summary>
    public enum GameDeviceType { NORMAL, PRINT, TICKET_PRINTER = PRINT }

    public enum GameTimerType { GAME_TIMER, ROUND }

    public enum Music { BUTTON, UNDO, COIN_ANIMATION, CHIPS, WHEEL_STOP, WHEEL_SPIN, FINAL_CHANCE, WIN, NO_WIN, NO_MORE_BET, PLACE_BETS, RED, BLACK, GREEN }

    /// <summary>
    /// Both exceptions carry no data; the type alone tells the catcher which case occurred.
    /// </summary>
    public class NotEnoughCoinsException : Exception { }

    public class MaxLimitReachedException : Exception { }

    public class SpinHistory
    {
        /// <summary>
        /// luckyNo stays a string: GameR parses it as a number, while GameDC takes its first and
        /// last characters.
        /// </summary>
        public string luckyNo;
        public int bonus;
        public string drawTime;

        public SpinHistory(string luckyNo, int bonus, string drawTime)
        {
            this.luckyNo = luckyNo;
            this.bonus = bonus;
            this.drawTime = drawTime;
        }
    }

    /// <summary>
    /// A stake on one seat; GroupBets adds the group it was placed through.
    /// </summary>
    public class Bets
    {
        public string seatNo;
        public int chips;
        public double prize;

        public Bets(string seatNo, int chips, double prize)
        {
            this.seatNo = seatNo;
            this.chips = chips;
            this.prize = prize;
        }
    }

    public class GroupBets
    {
        public string groupID;
        public string seatNo;
        public int chips;
        public double prize;

        public GroupBets(string groupID, string seatNo, int chips, double prize)
        {
            this.groupID = groupID;
            this.seatNo = seatNo;
            this.chips = chips;
            this.prize = prize;
        }
    }

    public class ResultHistory
    {
        public string date;
        public string result;
        public int lucky;

        public ResultHistory(string date, string result, int lucky)
        {
            this.date = date;
            this.result = result;
            this.lucky = lucky;
        }
    }

    /// <summary>
    /// PayslipSlot has no constructor and is filled field by field.
    /// </summary>
    public class PayslipSlot
    {
        public string seat;
        public int chip;
        public int winPrize;
    }

    public class BetDetails
    {
        public string grpId;
        public string seats;
        public int chips;

        public BetDetails(string grpId, string seats, int chips)
        {
            this.grpId = grpId;
            this.seats = seats;
            this.chips = chips;
        }
    }

    /// <summary>
    /// The previous round's claim state, unclaimed chips and bets, with the ids of that game and of
    /// the last one.
    /// </summary>
    public class PreviousSpinDetails
    {
        public bool claimed;
        public int unClaimedChips;
        public List<BetDetails> bets;
        public long gameId;
        public long lastGameId;

        public PreviousSpinDetails(bool claimed, int unClaimedChips, List<BetDetails> bets, long gameId, long lastGameId)
        {
            this.claimed = claimed;
            this.unClaimedChips = unClaimedChips;
            this.bets = bets;
            this.gameId = gameId;
            this.lastGameId = lastGameId;
        }
    }

    /// <summary>
    /// Win totals by kind; GameDC shows singleWin, doubleWin and tripleWin in its win dialog.
    /// </summary>
    public class TotalWinAmount
    {
        public int singleWin;
        public int doubleWin;
        public int tripleWin;
        public int andarWin;
        public int baharWin;
    }

    public class ResetData
    {
        /// <summary>
        /// Every field here is a string except countDown.
        /// </summary>
        public string spinNumber;
        public int countDown;
        public string gameID;
        public string nextSpin;
        public string cardData;

        public ResetData(string spinNumber, int countDown, string gameID, string nextSpin, string cardData)
        {
            this.spinNumber = spinNumber;
            this.countDown = countDown;
            this.gameID = gameID;
            this.nextSpin = nextSpin;
            this.cardData = cardData;
        }
    }
}
