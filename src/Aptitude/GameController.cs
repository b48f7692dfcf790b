/*
 * Connects the SmartFoxServer client (through SFSConnect) to the game UI. It keeps the client's
 * copy of session state: balance, bonus flag, round and ticket identifiers, and the
 * section-to-prize table. It passes each server reply on to the matching UIManager method. Start
 * subscribes to connection, lobby, room and ping events and then calls Reconnect. Extension
 * replies arrive only after AddListener. OnExtensionResponse dispatches them by command name,
 * writes the shared fields and then updates the UI. The stop, logout, leave-room and
 * connection-lost paths each stop and clear the game, cancel SFSConnect invokes, remove the
 * extension listener and set a new lobby state.
 */
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Sfs2X.Requests;
using UnityEngine.EventSystems;
using GameUtil;

namespace Aptitude
{
    /// <summary>
    /// A scene component that other code usually reaches through Instance. Its public fields are
    /// overwritten by the reply handlers below, so they always hold the values from the most recent
    /// server message that carried them.
    /// </summary>
    public class GameController : MonoBehaviour
    {
        /// <summary>
        /// Cached reference filled on the first read of Instance.
        /// </summary>
        private static GameController instance;

        /// <summary>
        /// The first read scans the scene with FindObjectOfType and caches the result. If no active
        /// GameController exists, it returns null and the next read scans again.
        /// </summary>
        public static GameController Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<GameController>();
                }
                return instance;
            }
        }

        /// <summary>
        /// Room names from the comma-separated list in lobby data. The list is cleared and refilled
        /// on every lobby update, so it never mixes two updates.
        /// </summary>
        internal List<string> assginedGames = new List<string>();
        /// <summary>
        /// Latches after the first ping handled while the game timer runs. After that, OnPingPong
        /// neither adjusts the timer nor stops the game again. Nothing in this class sets it back
        /// to false.
        /// </summary>
        internal bool lagProcessed;

        public string userName;
        /// <summary>
        /// Whole-unit balance. The server sends a float and every handler truncates it with an int
        /// cast, so 99.9 is stored as 99.
        /// </summary>
        public int playerBalance;
        /// <summary>
        /// Set from the "psa" key by both the init and lucky replies.
        /// </summary>
        public bool playerBonus;

        [HideInInspector]
        public string nextSpin;

        [HideInInspector]
        public string nextSpinHis;

        /// <summary>
        /// Text form of the ticket id, written by the bet_saved and claim_ticket replies.
        /// </summary>
        [HideInInspector]
        public string ticketID;

        /// <summary>
        /// No handler in this class writes this field. The init case declares a local long named
        /// gameID that hides it inside OnExtensionResponse.
        /// </summary>
        public string gameID;

        /// <summary>
        /// Text form of the server's game_id. It is rewritten by both init and reset, so it always
        /// names the round most recently announced.
        /// </summary>
        public string spinID;

        /// <summary>
        /// Maps a bet section number to its prize, built from the prize_chips array of an init
        /// reply.
        /// </summary>
        public Dictionary<int, int> betPriceMap = new Dictionary<int, int>();

        public List<GameHistory> gameHistory = new List<GameHistory>();

        public List<int> allClaimTickets = new List<int>();

        /// <summary>
        /// Every event is subscribed before Reconnect runs. This way a connection result raised
        /// during the connect attempt still reaches OnConnection.
        /// </summary>
        private void Start()
        {
            SFSConnect.Instance.onPingPong += OnPingPong;
            SFSConnect.Instance.onConnection += OnConnection;
            SFSConnect.Instance.onUDPInitFailure += OnUDPInitFailure;
            SFSConnect.Instance.onUDPInitSuccess += OnUDPInitSuccess;
            SFSConnect.Instance.onLobbyDataRecieved += OnLobbyDataRecieved;
            SFSConnect.Instance.onRoomJoined += OnRoomJoined;
            SFSConnect.Instance.onConnectionLost += OnConnectionLost;
            SFSConnect.Instance.onLogout += OnLogout;
            SFSConnect.Instance.onUserLeaveRoom += OnUserLeaveRoom;

            // Keeps the Unity player loop running when the app loses focus, so network callbacks
            // and timers keep being processed in the background.
            Application.runInBackground = true;

            Reconnect();
        }

        /// <summary>
        /// Chooses between starting a new connection and reusing a live one. The not-initialised
        /// and initialised-but-disconnected cases both call InitSmartFox. Only an initialised,
        /// connected client skips it.
        /// </summary>
        public void Reconnect()
        {
            // Login input is disabled first. The success path in OnConnection then calls
            // EnableLoginUI(true).
            UIManager.Instance.loginPanel.EnableInputFields(false);
            if (!SFSConnect.IsInitialized)
            {
                SFSConnect.Instance.InitSmartFox();
            }
            else if (SFSConnect.IsConnected)
            {
                // Already connected, so no new connect attempt is made. The success handler runs
                // directly: it hides the retry panel, warns on a slow connection and shows the
                // login UI.
                OnConnection(true);
            }
            else
            {
                SFSConnect.Instance.InitSmartFox();
            }
        }

        /// <summary>
        /// Replies are routed to OnExtensionResponse only between AddListener and RemoveListener.
        /// Each += adds one more entry to the event, so two AddListener calls without a
        /// RemoveListener make every reply be handled twice.
        /// </summary>
        public void AddListener()
        {
            SFSConnect.Instance.onExtensionResponse += OnExtensionResponse;
        }

        /// <summary>
        /// Removing a handler that is not subscribed has no effect on a C# event. The teardown
        /// paths below can therefore call this even when AddListener never ran.
        /// </summary>
        public void RemoveListener()
        {
            SFSConnect.Instance.onExtensionResponse -= OnExtensionResponse;
        }

        /// <summary>
        /// Parses one server reply by command name, stores the values this class keeps and calls
        /// the UIManager method for that command. A read that throws ends the case inside the
        /// catch. Fields already assigned earlier in that case keep their new values, and that
        /// case's UI update is skipped.
        /// </summary>
        void OnExtensionResponse(string cmd, ISFSObject dt)
        {
            try
            {
                Debug.Log("OnExtensionResponse :" + "cmd - " + cmd);
                // All switch sections share one scope. The locals declared under init (countDown,
                // powerSpinMode, powerSpinValue, autoClaimStatus) and currAmount declared under
                // betting are simply reassigned by later cases. They last only for the current
                // call.
                switch (cmd)
                {
                    case "adjust_points":
                        // The float point value is truncated toward zero, so 12.9 becomes 12
                        // before it reaches the UI.
                        int adjustPoints = (int)dt.GetFloat("adjust_points");
                        UIManager.Instance.UpdateAdjustPointsResponse(adjustPoints);
                        break;

                    case "transfer_points":
                        int transferPoints = (int)dt.GetFloat("transfer_points");
                        UIManager.Instance.UpdateTransferPointsResponse(transferPoints);
                        break;

                    case "init":

                        // initializes player data
                        int userId = dt.GetInt("id");
                        User user = SFSConnect.Instance.GetUserById(userId);
                        this.playerBonus = dt.GetBool("psa");
                        Debug.Log("Player Bonus: " + playerBonus);
                        string playerName = user.Name;
                        this.playerBalance = (int)dt.GetFloat("balance");
                        int totalBetAmount = dt.GetInt("inPlay");
                        // The spin number arrives as an int and is passed to the UI as text, so 42
                        // becomes "42".
                        string spinNumber = dt.GetInt("spin_no").ToString();
                        int countDown = dt.GetInt("sec");
                        int gameTime = dt.GetInt("game_time");
                        List<SpinHistory> spinHistory = new List<SpinHistory>();
                        ISFSArray result = dt.GetSFSArray("result");
                        Debug.Log(result.Count);
                        // Each entry of the result array becomes one SpinHistory with its lucky
                        // number, bonus and time, kept in the order the server sent them.
                        foreach (ISFSObject r in result)
                        {
                            var time = r.GetText("time");
                            SpinHistory s = new SpinHistory(r.GetText("lucky_no"),
                                r.GetInt("bonus"), time);
                            spinHistory.Add(s);
                        }

                        // initializes game settings
                        string rules = dt.GetText("rules");
                        int singleBetLimit = (int)dt.GetFloat("single_bet_limit");
                        int doubleBetLimit = (int)dt.GetFloat("double_bet_limit");
                        int tripleBetLimit = (int)dt.GetFloat("triple_bet_limit");
                        bool powerSpinMode = dt.GetBool("power_spin_mode");
                        // Without power spin mode the multiplier is fixed at 1 and
                        // power_spin_value is not read. With the mode on, the key must be present
                        // or the read fails into the catch.
                        int powerSpinValue = 0;
                        if (powerSpinMode)
                        {
                            powerSpinValue = dt.GetInt("power_spin_value");
                        }
                        else
                        {
                            powerSpinValue = 1;
                        }


                        Debug.Log("powerSpinMode: " + powerSpinMode);
                        Debug.Log("powerSpinValue: " + powerSpinValue);

                        //gets the price map
                        ISFSArray priceArray = dt.GetSFSArray("prize_chips");
                        // A missing or empty prize_chips array leaves betPriceMap as it was. Only
                        // a non-empty array clears and refills it.
                        if (priceArray != null && priceArray.Count > 0)
                        {
                            betPriceMap.Clear();
                            // The foreach casts each element to SFSObject, so an element of
                            // another type throws an InvalidCastException and ends the case.
                            foreach (SFSObject pr in priceArray)
                            {
                                int prize = pr.GetInt("prize");
                                int section = pr.GetInt("section");
                                // The first prize seen for a section wins. The map holds the
                                // table of the last init, the open game's.
                                if (!betPriceMap.ContainsKey(section))
                                {
                                    betPriceMap.Add(section, prize);
                                }
                            }
                        }

                        //get previous spin bets
                        bool gameStarted = dt.GetBool("started");
                        bool claimed = false;
                        // The unclaimed chips arrive as a float and are truncated to int, then
                        // stored in a long and cast back to int for PreviousSpinDetails. For
                        // example, 250.8 becomes 250.
                        long un_claimed_chips = 0;
                        List<BetDetails> lst_bets = new List<BetDetails>();

                        long gameID = 0;
                        long last_gameID = 0;

                        // Each of claimed, un_claimed_chips, bets, game_id and last_game_id is
                        // optional. A missing key keeps its default: false, 0, an empty bet list,
                        // or 0 for both ids.
                        if (dt.ContainsKey("claimed"))
                        {
                            claimed = dt.GetBool("claimed");
                        }
                        if (dt.ContainsKey("un_claimed_chips"))
                        {
                            un_claimed_chips = (int)dt.GetFloat("un_claimed_chips");
                            Debug.Log(un_claimed_chips);
                        }
                        if (dt.ContainsKey("bets"))
                        {
                            ISFSArray bets = dt.GetSFSArray("bets");
                            foreach (SFSObject b in bets)
                            {
                                // A bet without grp_id gets an empty group id. Its seats and chips
                                // keys are still required.
                                string grpId = b.ContainsKey("grp_id") ? b.GetText("grp_id") : string.Empty;
                                string betSeats = b.GetText("seats");
                                int chips = b.GetInt("chips");

                                BetDetails bd = new BetDetails(grpId, betSeats, chips);
                                lst_bets.Add(bd);
                            }
                        }

                        if (dt.ContainsKey("game_id"))
                        {
                            gameID = dt.GetLong("game_id");
                        }


                        if (dt.ContainsKey("last_game_id"))
                        {
                            last_gameID = dt.GetLong("last_game_id");
                        }

                        // Bundles what the previous round left open (claim flag, unclaimed chips,
                        // bets, current and last game id) so the UI can restore it.
                        GameUtil.PreviousSpinDetails pb = new PreviousSpinDetails(claimed, (int)un_claimed_chips, lst_bets, gameID, last_gameID);

                        string cardData = dt.GetText("lucky_no");
                        Debug.Log("Card Data: " + cardData);
                        // game time
                        this.nextSpin = dt.GetText("next_spin");
                        // The game_id is read here again as text. With a game_id of 4512, spinID
                        // becomes "4512".
                        this.spinID = dt.GetLong("game_id").ToString();

                        // auto claim status
                        bool autoClaimStatus = dt.GetBool("auto_claim");

                        // updates the UI with response
                        UIManager.Instance.UpdateInitResponse(playerName,
                            playerBalance, totalBetAmount, spinNumber,
                            countDown, rules, singleBetLimit,
                            doubleBetLimit, tripleBetLimit, powerSpinMode, powerSpinValue,
                            spinHistory, gameStarted, pb, this.spinID, this.nextSpin, autoClaimStatus, gameTime, cardData);
                        break;

                    // The timer, bonus, history, max and paySlip commands are accepted and
                    // ignored.
                    case "timer":
                        break;
                    case "current_time":
                        // The seconds value is passed straight to the UI. The assignment to
                        // countDown only sets this call's local.
                        int current = dt.GetInt("sec");
                        countDown = current;
                        UIManager.Instance.UpdateCurrentTimeResponse(current);
                        break;
                    // Power spin mode here comes from the multiplier itself. A psv of 1 or less
                    // turns it off, and a psv of 3 turns it on with value 3.
                    case "lucky":
                        this.playerBonus = dt.GetBool("psa");
                        powerSpinValue = dt.GetInt("psv");
                        Debug.Log(powerSpinValue + " psv");
                        if (powerSpinValue > 1)
                        {
                            powerSpinMode = true;
                        }
                        else
                        {
                            powerSpinMode = false;
                        }

                        Debug.Log("PlayerBonus: " + playerBonus);
                        // gets the lucky numbers
                        string tc = dt.GetText("tc");

                        // gets the total amount win
                        bool hasWin = false;
                        int win = 0;

                        int singleWin = 0;
                        int doubleWin = 0;
                        int tripleWin = 0;

                        int andarWin = 0;
                        int baharWin = 0;

                        TotalWinAmount winData = new TotalWinAmount();

                        // Win figures and a new balance are read only when the reply carries
                        // "win". Otherwise every win amount stays 0 and playerBalance keeps its
                        // current value.
                        if (dt.ContainsKey("win"))
                        {
                            hasWin = true;
                            win = (int)dt.GetFloat("win");
                            Debug.Log(win);

                            singleWin = (int)dt.GetFloat("single_bet_won");
                            doubleWin = (int)dt.GetFloat("double_bet_won");
                            tripleWin = (int)dt.GetFloat("triple_bet_won");

                            winData.singleWin = singleWin;
                            winData.doubleWin = doubleWin;
                            winData.tripleWin = tripleWin;

                            // The andar and bahar amounts are optional even inside a win. A
                            // missing one leaves 0 in winData.
                            if (dt.ContainsKey("andhar_bet_won"))
                            {
                                andarWin = (int)dt.GetFloat("andhar_bet_won");
                                winData.andarWin = andarWin;
                            }
                            if (dt.ContainsKey("bahar_bet_won"))
                            {
                                baharWin = (int)dt.GetFloat("bahar_bet_won");
                                winData.baharWin = baharWin;
                            }

                            this.playerBalance = (int)dt.GetFloat("balance");
                        }
                        Debug.Log("Has Win: " + hasWin);
                        //game ID
                        string lucky_gameID = dt.GetInt("gid").ToString();

                        //lucky nums
                        ISFSArray ar = dt.GetSFSArray("lucky_nos");
                        List<SpinHistory> lstLuckyNos = new List<SpinHistory>();

                        // The lucky_nos entries become SpinHistory items in the same way as the
                        // init history list.
                        foreach (ISFSObject sfo in ar)
                        {
                            var time = sfo.GetText("time");
                            SpinHistory s = new SpinHistory(sfo.GetText("lucky_no"),
                                sfo.GetInt("bonus"), time);

                            lstLuckyNos.Add(s);
                        }

                        // spot values
                        int totalAmount = (int)dt.GetFloat("bet");

                        // updates the result UI with response
                        UIManager.Instance.UpdateLuckyResponse(tc, hasWin, totalAmount,
                            win, winData, lstLuckyNos, this.playerBalance, lucky_gameID, powerSpinMode, powerSpinValue);
                        break;

                    // The betting-style replies (betting, double, clear, reBet, clrsb, betarr,
                    // clrmb, randomBet, bet) each carry the new balance and the in-play total.
                    // Each stores the balance first and then gives both to its own UIManager
                    // method.
                    case "betting":
                        this.playerBalance = (int)dt.GetFloat("balance");
                        int currAmount = dt.GetInt("inplay");
                        UIManager.Instance.UpdateBettingResponse(dt, this.playerBalance, currAmount);
                        break;

                    case "double":
                        ISFSArray seats = dt.GetSFSArray("seats");
                        this.playerBalance = (int)dt.GetFloat("balance");
                        currAmount = dt.GetInt("inplay");
                        UIManager.Instance.UpdateDoubleResponse(this.playerBalance, currAmount, seats);
                        break;

                    case "clear":
                        this.playerBalance = (int)dt.GetFloat("balance");
                        currAmount = dt.GetInt("inplay");
                        UIManager.Instance.UpdateClearResponse(this.playerBalance, currAmount);
                        break;

                    // Teardown order: the UI game is cleared and stopped, coroutines and
                    // SFSConnect invokes are cancelled, and the listener is removed before the
                    // STOPPED state is set. No further reply reaches this method until AddListener
                    // runs again.
                    case "stop":
                        Debug.Log("Game Stopped");
                        UIManager.Instance.ClearGame();
                        UIManager.Instance.StopGame();
                        StopAllCoroutines();
                        SFSConnect.Instance.CancelInvoke();
                        RemoveListener();
                        UIManager.Instance.ChangeState(LobbyState.STOPPED);
                        break;

                    case "bonus":
                        break;

                    // Only the balance is refreshed. This lets the UI show the amount after a bet
                    // the server did not keep.
                    case "bet_not_saved":
                        this.playerBalance = (int)dt.GetFloat("balance");
                        UIManager.Instance.UpdateBetNotSavedResponse(this.playerBalance);

                        break;

                    // Starts the next round on the client. spinID and nextSpin are overwritten,
                    // and ResetData carries spin number, countdown, game id, next-spin text and
                    // card data to the UI.
                    case "reset":
                        bool powerSpinMode1 = false;
                        float powerSpinValue1 = 1;

                        // initializes game settings
                        string rules1 = dt.GetText("rules");
                        int singleBetLimit1 = (int)dt.GetFloat("single_bet_limit");
                        int doubleBetLimit1 = (int)dt.GetFloat("double_bet_limit");
                        int tripleBetLimit1 = (int)dt.GetFloat("triple_bet_limit");
                        string spinNumber1 = dt.GetInt("spin_no").ToString();
                        int countDown1 = dt.GetInt("sec");
                        // gameID1 and spinID are both the text form of the same game_id.
                        string gameID1 = dt.GetLong("game_id").ToString();
                        string cardData1 = dt.GetText("lucky_no");

                        this.spinID = dt.GetLong("game_id").ToString();
                        this.nextSpin = dt.GetText("next_spin");

                        UIManager.Instance.UpdateResetResponse(new ResetData(spinNumber1
                            , countDown1, gameID1, this.nextSpin, cardData1), this.spinID);

                        break;

                    case "history":
                        break;

                    case "max":
                        break;

                    // Builds a ticket history entry from bet_data. The ticket label is the game id
                    // split in half, with a two-letter game code in the middle.
                    case "bet_saved":
                        var betData = dt.GetSFSObject("bet_data");
                        int g_id = betData.GetInt("game_id");
                        string ticketGameID = g_id.ToString();
                        // Integer division puts the extra digit of an odd-length id in the second
                        // half. 12345 gives "12" and "345", which becomes "12TC345" for TC1. A
                        // single digit 7 gives an empty first half and "TC7".
                        int len = ticketGameID.Length / 2;
                        string firstHalf = ticketGameID.Substring(0, len);
                        string secondHalf = ticketGameID.Substring(len, ticketGameID.Length - len);

                        // Game types not listed here, such as RT2 or ABC1, keep the plain digit
                        // string as their label.
                        switch (UIManager.Instance.gameType)
                        {
                            case GameType.TC1:
                                ticketGameID = firstHalf + "TC" + secondHalf;
                                break;

                            case GameType.DC1:
                                ticketGameID = firstHalf + "DC" + secondHalf;
                                break;

                            case GameType.STW1:
                                ticketGameID = firstHalf + "SW" + secondHalf;
                                break;

                            case GameType.JJ1:
                                ticketGameID = firstHalf + "JJ" + secondHalf;
                                break;

                            case GameType.SC1:
                                ticketGameID = firstHalf + "SC" + secondHalf;
                                break;

                            case GameType.FC1:
                                ticketGameID = firstHalf + "FC" + secondHalf;
                                break;

                            case GameType.RT1:
                                ticketGameID = firstHalf + "RT" + secondHalf;
                                break;
                        }
                        long ticket_id = betData.GetLong("ticket_id");
                        string NextSpin = betData.GetText("next_spin");
                        string ticketTime = betData.GetText("ticket_time");
                        int totalBet = 0;

                        // bet_data's seats must be an SFSArray, or this cast throws and the case
                        // ends in the catch.
                        var bet_seats = (SFSArray)betData.GetSFSArray("seats");

                        List<Bets> save_betsA = new List<Bets>();
                        List<Bets> save_betsB = new List<Bets>();
                        List<Bets> save_betsC = new List<Bets>();
                        
                        List<GroupBets> group_bet = new List<GroupBets>();

                        foreach (SFSObject bSeat in bet_seats)
                        {
                            var seat = bSeat.GetText("seat");
                            int chip = (int)bSeat.GetFloat("chips");
                            var groupID = bSeat.GetText("groupId");
                            // totalBet adds each seat's chips after truncation, so seats of 2.5
                            // and 2.5 total 4.
                            totalBet += chip;

                            // Group-style games store every seat with its group id. Other games
                            // sort bets by the seat text's length: "5" goes to A, "57" to B and
                            // "571" to C. A seat of any other length counts toward totalBet but
                            // goes into no list.
                            switch (UIManager.Instance.gameType)
                            {
                                case GameType.JJ1:
                                case GameType.RT1:
                                case GameType.RT2:
                                case GameType.FC1:
                                case GameType.SC1:
                                case GameType.TFC1:
                                case GameType.TWC1:
                                case GameType.ABC1:
                                case GameType.ABC2:
                                    GroupBets grpBet = new GroupBets(groupID, seat, chip, 0f);
                                    group_bet.Add(grpBet);
                                    break;

                                default:
                                    Bets bet = new Bets(seat, chip, 0f);
                                    switch (seat.Length)
                                    {
                                        case 1:
                                            save_betsA.Add(bet);
                                            break;

                                        case 2:
                                            save_betsB.Add(bet);
                                            break;

                                        case 3:
                                            save_betsC.Add(bet);
                                            break;
                                    }
                                    break;
                            }
                        }

                        // The history entry takes the formatted label, total stake, the inner
                        // bet_data ticket id cast to int, the three seat lists and the group bets.
                        GameHistory g = new GameHistory(ticketGameID, totalBet, 0, false, (int)ticket_id, save_betsA, save_betsB, save_betsC, string.Empty, 0, NextSpin, ticketTime, false, 0f, group_bet, true, 0,0);
                        // ticketID comes from the reply's top-level ticket_id, not from the one
                        // inside bet_data that was used for the history entry.
                        ticketID = dt.GetLong("ticket_id").ToString();
                        this.playerBalance = (int)dt.GetFloat("balance");
                        Debug.Log(ticketID + " bet saved");
                        this.nextSpinHis = dt.GetText("next_spin");

                        UIManager.Instance.UpdateBetSavedResponse(g, this.playerBalance, this.ticketID, this.nextSpinHis);
                        break;

                    // A ticket id of 0 keeps the current balance. The UI is still called with "0"
                    // and that balance.
                    case "claim_ticket":
                        this.ticketID = dt.GetLong("ticket_id").ToString();
                        long tid = dt.GetLong("ticket_id");
                        if (tid.ToString() != "0")
                        {
                            this.playerBalance = (int)dt.GetFloat("balance");
                        }
                        UIManager.Instance.UpdateClaimTicketResponse(ticketID, this.playerBalance);
                        break;

                    // Logs UIManager's own flag before the update and the server value after it.
                    // The value actually applied is the server's auto_claim.
                    case "auto_claim":
                        autoClaimStatus = dt.GetBool("auto_claim");
                        Debug.Log("res AutoClaim: " + UIManager.Instance.autoClaim);
                        UIManager.Instance.UpdateAutoClaimResponse(autoClaimStatus);
                        Debug.Log(dt.GetBool("auto_claim") + " auto claim");
                        break;

                    case "claim_today_tickets":
                        this.playerBalance = (int)dt.GetFloat("balance");
                        UIManager.Instance.UpdateClaimTodayTicketResponse(this.playerBalance);
                        break;

                    // The whole payload goes to the UI unparsed, together with the command name.
                    case "not_claimed":
                        UIManager.Instance.UpdateNotClaimedResponse(cmd, dt);

                        break;

                    // Same rule as claim_ticket: the balance changes only when the returned ticket
                    // id is not 0.
                    case "delete":

                        string saveTicketID = dt.GetLong("ticket_id").ToString();
                        if (dt.GetLong("ticket_id").ToString() != "0")
                        {
                            this.playerBalance = (int)dt.GetFloat("balance");
                        }

                        UIManager.Instance.UpdateDeleteResponse(saveTicketID, this.playerBalance);

                        break;

                    case "reBet":

                        ISFSArray SFSSeats = dt.GetSFSArray("seats");
                        this.playerBalance = (int)dt.GetFloat("balance");
                        currAmount = dt.GetInt("inplay");

                        UIManager.Instance.UpdateRebetResponse(SFSSeats, this.playerBalance, currAmount);

                        break;

                    // Clears one seat. The reply names the seat and its bet, together with the new
                    // balance and in-play total.
                    case "clrsb":

                        this.playerBalance = (int)dt.GetFloat("balance");
                        string seatNo = dt.GetText("seatno");

                        int seatBet = dt.GetInt("bet");

                        currAmount = dt.GetInt("inplay");

                        UIManager.Instance.UpdateClrSbResponse(this.playerBalance, seatNo, seatBet, currAmount);

                        break;

                    case "betarr":

                        ISFSArray SFSbets = dt.GetSFSArray("bets");
                        currAmount = dt.GetInt("inplay");
                        this.playerBalance = (int)dt.GetFloat("balance");

                        UIManager.Instance.UpdateBetArrResponse(SFSbets, currAmount, this.playerBalance);

                        break;

                    case "clrmb":

                        ISFSArray SFSbetsClrmb = dt.GetSFSArray("bets");
                        this.playerBalance = (int)dt.GetFloat("balance");
                        currAmount = dt.GetInt("inplay");

                        UIManager.Instance.UpdateClrMbResponse(SFSbetsClrmb, this.playerBalance, currAmount);

                        break;

                    case "randomBet":

                        ISFSArray SFSbetsRandBet = dt.GetSFSArray("bets");
                        this.playerBalance = (int)dt.GetFloat("balance");
                        currAmount = dt.GetInt("inplay");

                        UIManager.Instance.UpdateRandomBetResponse(SFSbetsRandBet, this.playerBalance, currAmount);

                        break;

                    case "paySlip":
                        break;

                    case "bet":
                        Debug.Log("balkance: " + dt.GetFloat("balance"));
                        Debug.Log("inplay: " + dt.GetInt("inplay"));
                        this.playerBalance = (int)dt.GetFloat("balance");
                        currAmount = dt.GetInt("inplay");
                        UIManager.Instance.UpdateBetResponse(this.playerBalance, currAmount);

                        break;

                    // bet_error and stop_betting carry nothing that is read. They only trigger
                    // their UI updates.
                    case "bet_error":
                        UIManager.Instance.UpdateBetErrorResponse();

                        break;

                    case "stop_betting":
                        UIManager.Instance.UpdateStopBettingResponse();

                        break;
                }
            }
            catch (Exception e)
            {
                // The exception is logged with its stack trace and not rethrown, so the handler
                // stays subscribed and keeps processing later replies.
                Debug.Log("Exception handling response: " + e.Message + " >>> " + e.StackTrace);
            }
        }

        /// <summary>
        /// Maps the joined room's name to a GameType, matched case-sensitively. Several names
        /// differ from their type: RT5 maps to RT1, RT6 to RT2, AB1 to DC_AB1, ABSS1 to ABC2, and
        /// the three STW12/STW10/STW12_2 rooms to the LC types. An unlisted name switches nothing.
        /// </summary>
        private void OnRoomJoined(string roomName)
        {
            switch (roomName)
            {
                case "TC1":
                    UIManager.Instance.SwitchGame(GameType.TC1, roomName);
                    break;

                case "DC1":
                    UIManager.Instance.SwitchGame(GameType.DC1, roomName);
                    break;

                case "STW1":
                    UIManager.Instance.SwitchGame(GameType.STW1, roomName);
                    break;

                case "JJ1":
                    UIManager.Instance.SwitchGame(GameType.JJ1, roomName);
                    break;

                case "AB1":
                    UIManager.Instance.SwitchGame(GameType.DC_AB1, roomName);
                    break;

                case "RT5":
                    UIManager.Instance.SwitchGame(GameType.RT1, roomName);
                    break;

                case "RT6":
                    UIManager.Instance.SwitchGame(GameType.RT2, roomName);
                    break;

                case "STW12":
                    UIManager.Instance.SwitchGame(GameType.LC12_1, roomName);
                    break;

                case "STW10":
                    UIManager.Instance.SwitchGame(GameType.LC10_1, roomName);
                    break;

                case "STW12_2":
                    UIManager.Instance.SwitchGame(GameType.LC12_2, roomName);
                    break;

                case "SC1":
                    UIManager.Instance.SwitchGame(GameType.SC1, roomName);
                    break;

                case "FC1":
                    UIManager.Instance.SwitchGame(GameType.FC1, roomName);
                    break;

                case "TFC1":
                    UIManager.Instance.SwitchGame(GameType.TFC1, roomName);
                    break;

                case "HR1":
                    UIManager.Instance.SwitchGame(GameType.HR1, roomName);
                    break;

                case "ABC1":
                    UIManager.Instance.SwitchGame(GameType.ABC1, roomName);
                    break;

                case "ABSS1":
                    UIManager.Instance.SwitchGame(GameType.ABC2, roomName);
                    break;

                case "TWC1":
                    UIManager.Instance.SwitchGame(GameType.TWC1, roomName);
                    break;

                case "JM1":
                    UIManager.Instance.SwitchGame(GameType.JM1, roomName);
                    break;
            }
        }

        /// <summary>
        /// Runs when lobby data arrives. It records the assigned rooms, name and balance, sets the
        /// LOBBY state, forces the first-time settings flow for a new user name, and applies the
        /// device config.
        /// </summary>
        private void OnLobbyDataRecieved(string username, string balance, string rooms, DeviceConfig dConfig)
        {
            // Split on commas, so "TC1,DC1" gives two entries. An empty string gives one empty
            // entry.
            string[] assg = rooms.Split(',');
            assginedGames.Clear();
            foreach (string s in assg)
            {
                assginedGames.Add(s);
            }

            userName = username;
            // The name is upper-cased only for display. userName and the first-time list keep it
            // as sent.
            UIManager.Instance.UpdateUserName(username.ToUpper());
            // update balance
            playerBalance = balance != string.Empty ? (int)float.Parse(balance, System.Globalization.CultureInfo.InvariantCulture) : 0;
            UIManager.Instance.UpdateBalance(playerBalance);

            UIManager.Instance.ChangeState(LobbyState.LOBBY);

            // For a name not yet in the saved list, the name is appended and SaveUserDetails runs,
            // so the same name skips this block on its next lobby entry.
            if (!isPastUser(username))
            {
                UIManager.Instance.popupManager.ShowPopup(PopupManager.PopupType.ALERT, "Select GameType");
                UIManager.Instance.firstOpenSettings = true;
                // The first stored name has no leading comma, and later names are appended after a
                // comma, so the list splits cleanly in isPastUser.
                if (UIManager.Instance.firstSettingsPlayerName == string.Empty)
                {
                    UIManager.Instance.firstSettingsPlayerName = username;
                }
                else
                {
                    UIManager.Instance.firstSettingsPlayerName += "," + username;
                }
                UIManager.Instance.SaveUserDetails();
                UIManager.Instance.settingsPanel.EnablePanel(true);
            }

            // assgin device config val
            UIManager.Instance.UpdateSelectedDeviceType(dConfig);
        }

        /// <summary>
        /// Reports whether uName is one of the comma-separated names saved in
        /// firstSettingsPlayerName. The match is exact and case-sensitive: with "p1,p2", "p2" is
        /// found but "P2" is not. The loop does not stop at the first match, but the result is the
        /// same.
        /// </summary>
        internal bool isPastUser(string uName)
        {
            bool isUser = false;

            // A null or empty list means no user has been seen. The string == comparisons are both
            // safe on null.
            if (UIManager.Instance.firstSettingsPlayerName == string.Empty || UIManager.Instance.firstSettingsPlayerName == null)
            {
                isUser = false;
            }
            else
            {
                string[] usersS = UIManager.Instance.firstSettingsPlayerName.Split(',');

          
                foreach (string s in usersS)
                {
                    if (s == uName)
                    {
                        isUser = true;
                    }
                }
            }
            

            return isUser;
        }

        /// <summary>
        /// When UDP is set up, any loaded game instance is unloaded before the lobby panel is told
        /// it has joined.
        /// </summary>
        void OnUDPInitSuccess()
        {
            UIManager.Instance.UnloadGameInstance();
            UIManager.Instance.lobbyPanel.OnLobbyJoined();
        }

        void OnUDPInitFailure(string message)
        {
            UIManager.Instance.ShowPopup(PopupManager.PopupType.MESSAGE, message);
        }

        /// <summary>
        /// Handles the first lag report received while the game timer is above zero. A lag over 5
        /// seconds ends the game with a network error. A smaller lag is added to the game timer,
        /// rounded up to whole seconds.
        /// </summary>
        public void OnPingPong(int lagValue)
        {
            if (UIManager.Instance.gameTimeR > 0 && !lagProcessed)
            {
                float lagInSec = lagValue / 1000f;
                // ignore if lag is greater than certain seconds
                if (lagInSec > 5)
                {
                    StopAllCoroutines();
                    UIManager.Instance.ClearGame();
                    UIManager.Instance.StopGame();
                    SFSConnect.Instance.CancelInvoke();
                    UIManager.Instance.ChangeState(LobbyState.NETWORK_ERROR);
                    Debug.Log("Lag greater than 5 secs");
                }
                else
                {
                    // Rounding up means any lag counts as at least one second: 2300 ms gives 3 and
                    // 1 ms gives 1.
                    UIManager.Instance.UpdateGameTimer(Mathf.CeilToInt(lagInSec), true);
                }
                // Set on both branches, so neither the stop path nor the timer adjustment can run
                // twice.
                lagProcessed = true;
            }
        }

        #region Connection

        /// <summary>
        /// On success, the retry panel is hidden and the login UI is shown. On failure, the retry
        /// panel is swapped for the network-error panel.
        /// </summary>
        void OnConnection(bool connected)
        {
            if (connected)
            {
                UIManager.Instance.EnablePanel(PanelType.RetryConnection, false);

                // The slow-connection alert does not block login. The login UI is still enabled
                // right after it.
                if (SFSConnect.Instance.IsSlowInternetConnectivity)
                {
                    UIManager.Instance.ShowPopup(PopupManager.PopupType.ALERT, Constants.SLOW_CONNECTION);
                }

                UIManager.Instance.EnableLoginUI(true);
            }
            else
            {
                UIManager.Instance.EnablePanel(PanelType.RetryConnection, false);
                UIManager.Instance.EnablePanel(PanelType.NetworkError, true);
            }
        }

        /// <summary>
        /// Same teardown as the stop reply, except that the client returns to the LOGIN state.
        /// </summary>
        private void OnLogout()
        {
            UIManager.Instance.StopGame();
            UIManager.Instance.ClearGame();
            StopAllCoroutines();
            RemoveListener();
            SFSConnect.Instance.CancelInvoke();
            UIManager.Instance.ChangeState(LobbyState.LOGIN);
        }

        /// <summary>
        /// Coroutines are stopped on the GameController attached to the object named "Main Camera".
        /// That object must be active, or the lookup returns null and GetComponent throws.
        /// </summary>
        private void OnUserLeaveRoom()
        {
            GameController gc = GameObject.Find("Main Camera").GetComponent<GameController>();
            UIManager.Instance.ClearGame();
            UIManager.Instance.StopGame();
            gc.StopAllCoroutines();
            RemoveListener();
            SFSConnect.Instance.CancelInvoke();
            // The front panel and LOBBY state are set before the game scene is unloaded, which is
            // the last step.
            UIManager.Instance.frontPanel.SetActive(true);
            UIManager.Instance.ChangeState(LobbyState.LOBBY);
            UIManager.Instance.UnloadGameScene();
        }

        /// <summary>
        /// Same teardown as leaving a room, but it ends in the RECONNECTING state. No reconnect is
        /// started from here.
        /// </summary>
        private void OnConnectionLost(string message)
        {
            GameController gc = GameObject.Find("Main Camera").GetComponent<GameController>();
            UIManager.Instance.ClearGame();
            UIManager.Instance.StopGame();
            gc.StopAllCoroutines();
            RemoveListener();
            SFSConnect.Instance.CancelInvoke();
            UIManager.Instance.ChangeState(LobbyState.RECONNECTING);
        }

        /// <summary>
        /// The listener is removed first, so no reply is handled while SFSConnect shuts down
        /// through its OnApplicationQuit method.
        /// </summary>
        public void Disconnect()
        {
            Debug.Log("player ------------ Disconnect");
            RemoveListener();
            SFSConnect.Instance.OnApplicationQuit();
        }

        #endregion Connection

        /// <summary>
        /// Asks the server to spawn the player. "spawnMe" goes in the payload's cmd key every time,
        /// but the extension command is "PRINTER_SPAWN_ME" for print devices and "spawnMe" for
        /// normal ones. Any other device type sends nothing.
        /// </summary>
        public void SendSpawnRequest()
        {
            SFSObject d = new SFSObject();
            d.PutUtfString("cmd", "spawnMe");
            switch (UIManager.Instance.deviceType)
            {
                case GameDeviceType.PRINT:
                    SFSConnect.Instance.SendExtensionRequest("PRINTER_SPAWN_ME", d);
                    break;

                case GameDeviceType.NORMAL:
                    SFSConnect.Instance.SendExtensionRequest("spawnMe", d);
                    break;
            }
        }
    }
}
