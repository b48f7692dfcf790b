/*
 * Links the server's replies to the screens. ChangeState picks the panels for each lobby state.
 * SwitchGame loads a game's prefab through AssetLoader, and OnGameLoaded then makes it
 * currentGame, renews GameController's listener and sends the spawn request. Game replies set the
 * header balance and go on to currentGame when one is loaded, so with no game open only the lobby
 * changes. Claims, cancels and point changes update the balance and, with the matching print flag
 * on, print a slip from GameController's game history.
 */
using System.Collections.Generic;
using GameUtil;
using Sfs2X.Entities.Data;
using UnityEngine;

namespace Aptitude
{
    public class UIManager : MonoBehaviour
    {
        /// <summary>
        /// Set in each Awake, so it holds the last UIManager woken; code that runs before that
        /// Awake sees null.
        /// </summary>
        public static UIManager Instance { get; private set; }

        public GameType gameType;
        public GameDeviceType deviceType;
        public GameTimerType timerType;
        public int gameTimerIndex;
        /// <summary>
        /// The last countdown in seconds from init, current time and reset replies, kept even with
        /// no game open; StopGame sets it to 0.
        /// </summary>
        public int gameTimeR;
        /// <summary>
        /// Chooses the printer info dialog over the normal one; set from the server's device type.
        /// </summary>
        public bool printerGame;
        public bool autoClaim;
        /// <summary>
        /// printTicket prints each saved ticket (from BaseGame), claimPrint each claimed one and
        /// cancelPrint each cancelled one.
        /// </summary>
        public bool printTicket;
        public bool claimPrint;
        public bool cancelPrint;
        /// <summary>
        /// Both are read from PlayerPrefs in Awake and written back by SaveUserDetails; with
        /// nothing saved they start as false and empty.
        /// </summary>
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
        public InfoPanel infoPanel;
        public InfoPanelNormal infoPanelNormal;

        // The screens that ChangeState and EnablePanel show.
        public GameObject retryConnectionPanel;
        public GameObject networkErrorPanel;
        public GameObject reconnectingPanel;
        public GameObject stoppedPanel;

        // The room of the game that SwitchGame opened last (the info dialogs ask for its reports).
        public string roomName = string.Empty;

        /// <summary>
        /// The open game's BaseGame, null in the lobby; checks such as if (currentGame) use Unity's
        /// object test, which is also false once the object is destroyed.
        /// </summary>
        public BaseGame currentGame;
        /// <summary>
        /// The loaded prefab's root, destroyed when another game loads or the game is unloaded.
        /// </summary>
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
            firstSettingsPlayerName = PlayerPrefs.GetString("firstSettingsPlayerName", string.Empty);
            firstOpenSettings = PlayerPrefs.GetInt("firstOpenSettings", 0) == 1;
        }

        public void ChangeState(LobbyState state)
        {
            // Other states leave frontPanel as it is, so an error shown over an open game keeps it
            // hidden as OnGameLoaded left it.
            if (state == LobbyState.LOGIN || state == LobbyState.LOBBY) frontPanel.SetActive(true);
            loginPanel.gameObject.SetActive(state == LobbyState.LOGIN);
            lobbyPanel.gameObject.SetActive(state == LobbyState.LOBBY);
            header.gameObject.SetActive(state == LobbyState.LOBBY);
            // Leaving the lobby closes the settings and password panels, which open from the lobby
            // header.
            if (state != LobbyState.LOBBY)
            {
                settingsPanel.EnablePanel(false);
                passwordChangePanel.gameObject.SetActive(false);
            }
            networkErrorPanel.SetActive(state == LobbyState.NETWORK_ERROR);
            reconnectingPanel.SetActive(state == LobbyState.RECONNECTING);
            stoppedPanel.SetActive(state == LobbyState.STOPPED);
            // The lobby handles replies too (claims, points); one subscription at a time.
            if (state == LobbyState.LOBBY) ListenOnce();
        }

        /// <summary>
        /// Called on each entry to the lobby and on each game load; removing first keeps repeated
        /// calls from stacking.
        /// </summary>
        void ListenOnce()
        {
            GameController.Instance.RemoveListener();
            GameController.Instance.AddListener();
        }

        public void EnablePanel(PanelType panel, bool enable)
        {
            // Disabling NetworkError only hides its panel; the lobby state stays unchanged.
            if (panel == PanelType.RetryConnection) retryConnectionPanel.SetActive(enable);
            if (panel == PanelType.NetworkError) networkErrorPanel.SetActive(enable);
            // The network error screen takes the place of the connecting and reconnecting screens.
            if (panel == PanelType.NetworkError && enable) { retryConnectionPanel.SetActive(false); ChangeState(LobbyState.NETWORK_ERROR); }
        }

        // A (new) connection: the player logs in again.
        public void EnableLoginUI(bool enable)
        {
            // Disabling only locks the login fields and button, leaving the current screen up.
            if (enable) ChangeState(LobbyState.LOGIN);
            loginPanel.EnableInputFields(enable);
        }
        public void ShowPopup(PopupManager.PopupType type, string msg) { popupManager.ShowPopup(type, msg); }
        public void UpdateUserName(string userName) { header.userNameTxt.text = userName; }
        // The balance in the header and in the open game.
        public void UpdateBalance(int balance)
        {
            header.balanceTxt.text = balance.ToString();
            // The game's own balance text too, so the header and the table show the same figure.
            if (currentGame) currentGame.balanceTxt.text = balance.ToString();
        }

        // The status line.
        public void UpdateStatusMsg(string msg) { InstructionPanel.instance.Txt.text = msg; }

        public void SaveUserDetails()
        {
            PlayerPrefs.SetString("firstSettingsPlayerName", firstSettingsPlayerName);
            PlayerPrefs.SetInt("firstOpenSettings", firstOpenSettings ? 1 : 0);
            // Save writes the prefs to disk now instead of waiting for the application to quit.
            PlayerPrefs.Save();
        }

        // The user's device type from the server ("P" = ticket printer) is the default print choice.
        public void UpdateSelectedDeviceType(DeviceConfig config)
        {
            // Any other device type, or none, gives NORMAL.
            printerGame = config.deviceType == "P";
            deviceType = printerGame ? GameDeviceType.PRINT : GameDeviceType.NORMAL;
            // Only a settings panel that is already open gets enabled again after the choice
            // changes.
            if (settingsPanel.gameObject.activeSelf) settingsPanel.EnablePanel(true);
        }

        // The header's info button: the printer or the normal info dialog of the current game, with
        // the game's rules and, in a game, its stakes on the pay slip.
        public void OnInfoPressed()
        {
            // In the lobby there is no game, so the dialog gets no rules image.
            Sprite rules = currentGame ? currentGame.rulesSprite : null;
            if (printerGame)
            {
                // The printer dialog is enabled and then has OnInfoPressed called; the normal
                // dialog is only enabled.
                infoPanel.EnablePanel(true, roomName, rules);
                infoPanel.OnInfoPressed();
            }
            else infoPanelNormal.EnablePanel(true, roomName, rules);
            // In the lobby the pay slips stay as the dialog already has them.
            if (!currentGame) return;
            // Roulette's numbers 0-36 are all singles (section 1); its outside bets have no prize.
            bool roulette = currentGame is EuropeanRoulette2.GameR;
            // Each of the three sections gets a slot list, empty when nothing matches. Outside
            // roulette the section is the seat name's length, so "7", "47" and "347" fall in 1, 2
            // and 3. In roulette a non-numeric seat or 37 gets 0 and joins none. The prize is
            // stake times betPriceMap[section]: a stake of 10 on "47" at a price of 90 shows 900.
            // A section missing from betPriceMap gets no slots.
            for (int section = 1; section <= 3; section++)
            {
                List<PayslipSlot> slots = new List<PayslipSlot>();
                foreach (KeyValuePair<string, int> s in currentGame.seatBetDict)
                {
                    int number;
                    int seatSection = !roulette ? s.Key.Length : int.TryParse(s.Key, out number) && number >= 0 && number <= 36 ? 1 : 0;
                    if (seatSection == section && GameController.Instance.betPriceMap.ContainsKey(section))
                        slots.Add(new PayslipSlot { seat = s.Key, chip = s.Value, winPrize = s.Value * GameController.Instance.betPriceMap[section] });
                }
                if (printerGame) infoPanel.PopulatePaySlip(slots, section);
                else infoPanelNormal.PopulatePaySlip(slots, section);
            }
        }

        // A game's exit control.
        public void LeaveGame() { SFSConnect.Instance.LeaveRoom(); }

        // The network error screen's retry: a live session is logged out, a dropped one reconnects.
        public void Retry()
        {
            // A live connection is logged out rather than reconnected.
            if (SFSConnect.IsConnected) SFSConnect.Instance.SendLogoutRequest();
            else GameController.Instance.Reconnect();
        }

        public void SwitchGame(GameType type, string roomName)
        {
            // Type and room are recorded even for a type with no prefab, which then loads nothing;
            // RT1 and RT2 share the rt1 bundle and GameR1 prefab.
            gameType = type;
            this.roomName = roomName;
            if (!gameAssets.ContainsKey(type)) return;
            // Assigning replaces any earlier success handler.
            AssetLoader.Instance.onDownloadSuccess = OnGameLoaded;
            // Index 0 is the bundle name, 1 the asset name.
            StartCoroutine(AssetLoader.Instance.DownloadAsset(gameAssets[type][0], gameAssets[type][1]));
        }

        void OnGameLoaded(GameObject game)
        {
            // The previous game is destroyed first, so only one game instance is kept.
            UnloadGameInstance();
            gameInstance = game;
            // A prefab root without a BaseGame leaves currentGame null, and the reply methods then
            // skip the game.
            currentGame = game.GetComponent<BaseGame>();
            if (lobbyPanel) lobbyPanel.gameObject.SetActive(false);
            frontPanel.SetActive(false);
            GameController.Instance.lagProcessed = false;
            // currentGame is set and the listener renewed before the spawn request goes, so its
            // replies reach the new game.
            ListenOnce();
            GameController.Instance.SendSpawnRequest();
        }

        public void UnloadGameInstance()
        {
            // Destroy takes effect at the end of the frame, but the fields are cleared now, so
            // replies stop reaching the game at once.
            if (gameInstance) Destroy(gameInstance);
            gameInstance = null;
            currentGame = null;
        }

        /// <summary>
        /// Back to the lobby with GameController's balance in the header; ClearGame below unloads
        /// without showing the lobby and blanks the status line.
        /// </summary>
        public void UnloadGameScene()
        {
            UnloadGameInstance();
            if (lobbyPanel) lobbyPanel.gameObject.SetActive(true);
            UpdateBalance(GameController.Instance.playerBalance);
        }

        public void ClearGame()
        {
            UnloadGameInstance();
            UpdateStatusMsg(string.Empty);
        }

        public void StopGame()
        {
            gameTimeR = 0;
            // Stopping the game's coroutines ends a running spin and its result display.
            if (currentGame) currentGame.StopAllCoroutines();
        }
        // Claim by ticket id (ClaimPopUp).
        public void ClaimTicket(string ticketId)
        {
            long id;
            // A ticket id that doesn't parse, such as "12a", leaves id at 0, and 0 is sent.
            long.TryParse(ticketId, out id);
            SFSObject data = new SFSObject();
            data.PutUtfString("cmd", "claim_ticket");
            data.PutLong("ticket_id", id);
            SFSConnect.Instance.SendExtensionRequest("PRINTER_CLAIM_TICKET", data);
        }

        public void UpdateAdjustPointsResponse(int adjustPoints)
        {
            // The amount may be negative: a balance of 500 adjusted by -50 becomes 450, shown in
            // the header and the open game.
            GameController.Instance.playerBalance += adjustPoints;
            UpdateBalance(GameController.Instance.playerBalance);
            ShowPopup(PopupManager.PopupType.MESSAGE, "POINTS ADJUSTED: " + adjustPoints);
        }

        public void UpdateTransferPointsResponse(int transferPoints)
        {
            GameController.Instance.playerBalance += transferPoints;
            UpdateBalance(GameController.Instance.playerBalance);
            ShowPopup(PopupManager.PopupType.MESSAGE, "POINTS TRANSFERRED: " + transferPoints);
        }

        // Ticket id 0: the server refused the claim. Otherwise the balance, the claim slip, the open dialog.
        public void UpdateClaimTicketResponse(string ticketID, int balance)
        {
            // An exact string compare: only "0" counts as a refusal.
            if (ticketID == "0")
            {
                UpdateStatusMsg(Constants.INVALID_CLAIM);
                if (infoPanel && infoPanel.gameObject.activeSelf) infoPanel.infoTextMsg.text = Constants.INVALID_CLAIM;
                return;
            }
            // Only the refusal text is cleared; any other status message stays.
            if (InstructionPanel.instance.Txt.text == Constants.INVALID_CLAIM) UpdateStatusMsg(string.Empty);
            UpdateBalance(balance);
            // Every history entry with that ticket id prints a claim slip; a ticket absent from
            // GameController's history prints none.
            if (claimPrint)
                foreach (GameHistory gh in GameController.Instance.gameHistory)
                    if (gh.ticketId.ToString() == ticketID) printJob.CreateData(gh, PrinterComponents.PrintType.CLAIM);
            if (infoPanel && infoPanel.gameObject.activeSelf) infoPanel.RefreshInfoPanel(false);
        }

        public void UpdateAutoClaimResponse(bool autoClaim) { this.autoClaim = autoClaim; }

        public void UpdateClaimTodayTicketResponse(int balance)
        {
            UpdateBalance(balance);
            if (infoPanel && infoPanel.gameObject.activeSelf) infoPanel.RefreshInfoPanel(false);
        }

        /// <summary>
        /// Only the command name is logged; nothing on screen changes.
        /// </summary>
        public void UpdateNotClaimedResponse(string cmd, ISFSObject dt) { Debug.Log(cmd); }

        // Ticket id 0: the server refused to cancel. Otherwise the refund, the cancel slip, the open dialog.
        public void UpdateDeleteResponse(string ticketID, int balance)
        {
            if (ticketID == "0")
            {
                UpdateStatusMsg(Constants.TICKET_CANCEL_FAILED);
                if (infoPanel && infoPanel.gameObject.activeSelf) infoPanel.infoTextMsg.text = Constants.TICKET_CANCEL_FAILED;
                return;
            }
            UpdateBalance(balance);
            // Cancel slips use the same ticket id match against the history as claim slips.
            if (cancelPrint)
                foreach (GameHistory gh in GameController.Instance.gameHistory)
                    if (gh.ticketId.ToString() == ticketID) printJob.CreateData(gh, PrinterComponents.PrintType.CANCEL);
            if (infoPanel && infoPanel.gameObject.activeSelf) infoPanel.RefreshInfoPanel(false);
        }

        public void UpdateInitResponse(string playerName, int playerBalance, int totalBetAmount, string spinNumber, int countDown, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted, PreviousSpinDetails pb, string spinID, string nextSpin, bool autoClaimStatus, int gameTime, string cardData)
        {
            // Recorded before the game check, so the countdown is kept with no game open too.
            gameTimeR = countDown;
            UpdateBalance(playerBalance);
            if (currentGame) currentGame.UpdateInitResponse(playerName, playerBalance, totalBetAmount, spinNumber, countDown, rules, singleBetLimit, doubleBetLimit, tripleBetLimit, powerSpinMode, powerSpinValue, spinHistory, gameStarted, pb, spinID, nextSpin, autoClaimStatus, gameTime, cardData);
        }

        public void UpdateCurrentTimeResponse(int sec) { gameTimeR = sec; if (currentGame) currentGame.UpdateCurrentTimeResponse(sec); }
        /// <summary>
        /// Lag changes only the game's shown countdown, not gameTimeR.
        /// </summary>
        public void UpdateGameTimer(int lag, bool add) { if (currentGame) currentGame.UpdateGameTimer(lag, add); }
        /// <summary>
        /// Stop betting carries no balance; only the game's table closes.
        /// </summary>
        public void UpdateStopBettingResponse() { if (currentGame) currentGame.UpdateStopBettingResponse(); }

        public void UpdateLuckyResponse(string tc, bool hasWin, int totalAmount, int win, TotalWinAmount winData, List<SpinHistory> luckyNos, int playerBalance, string luckyGameID, bool powerSpinMode, int powerSpinValue)
        {
            if (currentGame) currentGame.UpdateLuckyResponse(tc, hasWin, totalAmount, win, winData, luckyNos, playerBalance, luckyGameID, powerSpinMode, powerSpinValue);
        }

        /// <summary>
        /// The reset's countdown is recorded before the game applies the reset or holds it during a
        /// spin.
        /// </summary>
        public void UpdateResetResponse(ResetData data, string spinID) { gameTimeR = data.countDown; if (currentGame) currentGame.UpdateResetResponse(data, spinID); }
        /// <summary>
        /// Each game reply sets the header balance first and then goes to the game, with its
        /// arguments in the order BaseGame's method of the same name takes; the bet array reply,
        /// for one, carries inplay before balance.
        /// </summary>
        public void UpdateBettingResponse(ISFSObject dt, int balance, int inplay) { UpdateBalance(balance); if (currentGame) currentGame.UpdateBettingResponse(dt, balance, inplay); }
        public void UpdateBetResponse(int balance, int inplay) { UpdateBalance(balance); if (currentGame) currentGame.UpdateBetResponse(balance, inplay); }
        public void UpdateBetArrResponse(ISFSArray bets, int inplay, int balance) { UpdateBalance(balance); if (currentGame) currentGame.UpdateBetArrResponse(bets, inplay, balance); }
        public void UpdateClrSbResponse(int balance, string seatNo, int seatBet, int inplay) { UpdateBalance(balance); if (currentGame) currentGame.UpdateClrSbResponse(balance, seatNo, seatBet, inplay); }
        public void UpdateClrMbResponse(ISFSArray bets, int balance, int inplay) { UpdateBalance(balance); if (currentGame) currentGame.UpdateClrMbResponse(bets, balance, inplay); }
        public void UpdateClearResponse(int balance, int inplay) { UpdateBalance(balance); if (currentGame) currentGame.UpdateClearResponse(balance, inplay); }
        public void UpdateDoubleResponse(int balance, int inplay, ISFSArray seats) { UpdateBalance(balance); if (currentGame) currentGame.UpdateDoubleResponse(balance, inplay, seats); }
        public void UpdateRebetResponse(ISFSArray seats, int balance, int inplay) { UpdateBalance(balance); if (currentGame) currentGame.UpdateRebetResponse(seats, balance, inplay); }
        public void UpdateRandomBetResponse(ISFSArray bets, int balance, int inplay) { UpdateBalance(balance); if (currentGame) currentGame.UpdateRandomBetResponse(bets, balance, inplay); }
        /// <summary>
        /// A refused bet carries no balance, so only the game hears of it and drops its oldest
        /// waiting request.
        /// </summary>
        public void UpdateBetErrorResponse() { if (currentGame) currentGame.UpdateBetErrorResponse(); }
        public void UpdateBetNotSavedResponse(int balance) { UpdateBalance(balance); if (currentGame) currentGame.UpdateBetNotSavedResponse(balance); }
        public void UpdateBetSavedResponse(GameHistory g, int balance, string ticketID, string nextSpinHis) { UpdateBalance(balance); if (currentGame) currentGame.UpdateBetSavedResponse(g, balance, ticketID, nextSpinHis); }
    }
}
