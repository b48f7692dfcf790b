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
        public GameObject gameInstance;

        // The bundle and asset of each game's prefab, as Loader names them.
        static readonly Dictionary<GameType, string[]> gameAssets = new Dictionary<GameType, string[]>
        {
            { GameType.STW1, new[] { "stw1", "GameS2W" } }, { GameType.TC1, new[] { "tc1", "GameTC" } },
            { GameType.DC1, new[] { "dc1", "GameDC" } }, { GameType.JJ1, new[] { "jj1", "GameJJ" } },
            { GameType.SC1, new[] { "sc1", "GameSC" } }, { GameType.FC1, new[] { "fc1", "GameFC" } },
            { GameType.RT1, new[] { "rt1", "GameR1" } }, { GameType.RT2, new[] { "rt1", "GameR1" } },
            { GameType.DC_AB1, new[] { "dc_ab1", "GameDC_AB" } },
        };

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
        public void SwitchGame(GameType type, string roomName)
        {
            gameType = type;
            if (!gameAssets.ContainsKey(type)) return;
            AssetLoader.Instance.onDownloadSuccess = OnGameLoaded;
            StartCoroutine(AssetLoader.Instance.DownloadAsset(gameAssets[type][0], gameAssets[type][1]));
        }

        void OnGameLoaded(GameObject game)
        {
            UnloadGameInstance();
            gameInstance = game;
            currentGame = game.GetComponent<BaseGame>();
            if (lobbyPanel) lobbyPanel.gameObject.SetActive(false);
            GameController.Instance.AddListener();
            GameController.Instance.SendSpawnRequest();
        }

        public void UnloadGameInstance()
        {
            if (gameInstance) Destroy(gameInstance);
            gameInstance = null;
            currentGame = null;
        }

        public void UnloadGameScene()
        {
            UnloadGameInstance();
            if (lobbyPanel) lobbyPanel.gameObject.SetActive(true);
        }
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
