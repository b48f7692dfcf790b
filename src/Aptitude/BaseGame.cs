using System.Collections.Generic;
using GameUtil;
using Sfs2X.Entities.Data;
using UnityEngine;

namespace Aptitude
{
    // The part of a game screen that UIManager hands the server's replies on to.
    public abstract class BaseGame : MonoBehaviour
    {
        public virtual void UpdateInitResponse(string playerName, int playerBalance, int totalBetAmount, string spinNumber, int countDown, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted, PreviousSpinDetails pb, string spinID, string nextSpin, bool autoClaimStatus, int gameTime, string cardData) { }
        public virtual void UpdateCurrentTimeResponse(int sec) { }
        public virtual void UpdateGameTimer(int lag, bool reduce) { }
        public virtual void UpdateStopBettingResponse() { }
        public virtual void UpdateLuckyResponse(string tc, bool hasWin, int totalAmount, int win, TotalWinAmount winData, List<SpinHistory> luckyNos, int playerBalance, string luckyGameID, bool powerSpinMode, int powerSpinValue) { }
        public virtual void UpdateResetResponse(ResetData data, string spinID) { }
        public virtual void UpdateBettingResponse(ISFSObject dt, int balance, int inplay) { }
        public virtual void UpdateBetResponse(int balance, int inplay) { }
        public virtual void UpdateBetArrResponse(ISFSArray bets, int inplay, int balance) { }
        public virtual void UpdateClrSbResponse(int balance, string seatNo, int seatBet, int inplay) { }
        public virtual void UpdateClrMbResponse(ISFSArray bets, int balance, int inplay) { }
        public virtual void UpdateClearResponse(int balance, int inplay) { }
        public virtual void UpdateDoubleResponse(int balance, int inplay, ISFSArray seats) { }
        public virtual void UpdateRebetResponse(ISFSArray seats, int balance, int inplay) { }
        public virtual void UpdateRandomBetResponse(ISFSArray bets, int balance, int inplay) { }
        public virtual void UpdateBetErrorResponse() { }
        public virtual void UpdateBetNotSavedResponse(int balance) { }
        // Every game: the saved ticket goes into the history and, with printing on, to the printer.
        public virtual void UpdateBetSavedResponse(GameHistory g, int balance, string ticketID, string nextSpinHis)
        {
            GameController.Instance.gameHistory.Add(g);
            if (UIManager.Instance.printTicket) UIManager.Instance.printJob.CreateData(g, PrinterComponents.PrintType.NEW);
        }
    }
}
