using System.Collections.Generic;
using GameUtil;
using Sfs2X.Entities.Data;
using UnityEngine;

namespace Aptitude
{
    public class UIManager : MonoBehaviour
    {
        public static UIManager Instance { get; private set; }

        public GameType gameType;
        public GameDeviceType deviceType;
        public GameTimerType timerType;
        public int gameTimerIndex;
        public int gameTimeR;
        public bool printerGame;
        public bool autoClaim;
        public bool printTicket;
        public bool claimPrint;
        public bool cancelPrint;
        public bool firstOpenSettings;
        public string firstSettingsPlayerName = string.Empty;

        public GameObject frontPanel;
        public PopupManager popupManager;
        public LoginPanel loginPanel;
        public LobbyPanel lobbyPanel;
        public Settings settingsPanel;
        public PasswordChangePanel passwordChangePanel;
        public HeaderPanel header;
        public PrinterComponents.PrintJob printJob;

        public BaseGame currentGame;

        void Awake()
        {
            Instance = this;
        }

        public void ChangeState(LobbyState state) { }
        public void EnablePanel(PanelType panel, bool enable) { }
        public void EnableLoginUI(bool enable) { }
        public void ShowPopup(PopupManager.PopupType type, string msg) { popupManager.ShowPopup(type, msg); }
        public void UpdateUserName(string userName) { }
        public void UpdateBalance(int balance) { }
        public void UpdateStatusMsg(string msg) { }
        public void SaveUserDetails() { }
        public void UpdateSelectedDeviceType(DeviceConfig config) { }
        public void SwitchGame(GameType type, string roomName) { }
        public void UnloadGameInstance() { }
        public void UnloadGameScene() { }
        public void ClearGame() { }
        public void StopGame() { }
        public void ClaimTicket(string ticketId) { }

        public void UpdateAdjustPointsResponse(int adjustPoints) { }
        public void UpdateTransferPointsResponse(int transferPoints) { }
        public void UpdateClaimTicketResponse(string ticketID, int balance) { }
        public void UpdateAutoClaimResponse(bool autoClaim) { }
        public void UpdateClaimTodayTicketResponse(int balance) { }
        public void UpdateNotClaimedResponse(string cmd, ISFSObject dt) { }
        public void UpdateDeleteResponse(string ticketID, int balance) { }

        public void UpdateInitResponse(string playerName, int playerBalance, int totalBetAmount, string spinNumber, int countDown, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted, PreviousSpinDetails pb, string spinID, string nextSpin, bool autoClaimStatus, int gameTime, string cardData)
        {
            if (currentGame) currentGame.UpdateInitResponse(playerName, playerBalance, totalBetAmount, spinNumber, countDown, rules, singleBetLimit, doubleBetLimit, tripleBetLimit, powerSpinMode, powerSpinValue, spinHistory, gameStarted, pb, spinID, nextSpin, autoClaimStatus, gameTime, cardData);
        }

        public void UpdateCurrentTimeResponse(int sec) { if (currentGame) currentGame.UpdateCurrentTimeResponse(sec); }
        public void UpdateGameTimer(int lag, bool reduce) { if (currentGame) currentGame.UpdateGameTimer(lag, reduce); }
        public void UpdateStopBettingResponse() { if (currentGame) currentGame.UpdateStopBettingResponse(); }

        public void UpdateLuckyResponse(string tc, bool hasWin, int totalAmount, int win, TotalWinAmount winData, List<SpinHistory> luckyNos, int playerBalance, string luckyGameID, bool powerSpinMode, int powerSpinValue)
        {
            if (currentGame) currentGame.UpdateLuckyResponse(tc, hasWin, totalAmount, win, winData, luckyNos, playerBalance, luckyGameID, powerSpinMode, powerSpinValue);
        }

        public void UpdateResetResponse(ResetData data, string spinID) { if (currentGame) currentGame.UpdateResetResponse(data, spinID); }
        public void UpdateBettingResponse(ISFSObject dt, int balance, int inplay) { if (currentGame) currentGame.UpdateBettingResponse(dt, balance, inplay); }
        public void UpdateBetResponse(int balance, int inplay) { if (currentGame) currentGame.UpdateBetResponse(balance, inplay); }
        public void UpdateBetArrResponse(ISFSArray bets, int inplay, int balance) { if (currentGame) currentGame.UpdateBetArrResponse(bets, inplay, balance); }
        public void UpdateClrSbResponse(int balance, string seatNo, int seatBet, int inplay) { if (currentGame) currentGame.UpdateClrSbResponse(balance, seatNo, seatBet, inplay); }
        public void UpdateClrMbResponse(ISFSArray bets, int balance, int inplay) { if (currentGame) currentGame.UpdateClrMbResponse(bets, balance, inplay); }
        public void UpdateClearResponse(int balance, int inplay) { if (currentGame) currentGame.UpdateClearResponse(balance, inplay); }
        public void UpdateDoubleResponse(int balance, int inplay, ISFSArray seats) { if (currentGame) currentGame.UpdateDoubleResponse(balance, inplay, seats); }
        public void UpdateRebetResponse(ISFSArray seats, int balance, int inplay) { if (currentGame) currentGame.UpdateRebetResponse(seats, balance, inplay); }
        public void UpdateRandomBetResponse(ISFSArray bets, int balance, int inplay) { if (currentGame) currentGame.UpdateRandomBetResponse(bets, balance, inplay); }
        public void UpdateBetErrorResponse() { if (currentGame) currentGame.UpdateBetErrorResponse(); }
        public void UpdateBetNotSavedResponse(int balance) { if (currentGame) currentGame.UpdateBetNotSavedResponse(balance); }
        public void UpdateBetSavedResponse(GameHistory g, int balance, string ticketID, string nextSpinHis) { if (currentGame) currentGame.UpdateBetSavedResponse(g, balance, ticketID, nextSpinHis); }
    }
}
