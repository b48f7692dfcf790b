using System;
using System.Collections;
using System.Collections.Generic;
using Aptitude;
using GameUtil;
using Sfs2X.Entities.Data;
using TC1;
using UnityEngine;
using UnityEngine.UI;

namespace DC1
{
    // The Double Chance screen: bets on the seats 00-99 (one by one, by row or column) and the round
    // that UIManager hands on.
    public class GameDC : BaseGame
    {
        public const string PLACE_BETS = "PLACE YOUR BETS";
        public const string NO_MORE_BETS = "NO MORE BETS";
        public const string BET_REFUSED = "BET NOT ACCEPTED";

        public static GameObject totalPlayInfoUI;
        public static GameObject totalPlayInfoRUI;

        public AudioManager_TC audioManager;
        public GameObject insuffBalanceBox;
        public GameObject insuffBalanceBoxR;
        public Text Result;
        public Dictionary<string, int> seatBetDict = new Dictionary<string, int>();
        public bool powerSpinMode;
        public int powerSpinValue = 1;

        [Header("Round")]
        public WheelDC wheel;
        public HighlightDC highlight;
        public WinDialog winDialog;
        public ScoreCardDC scoreCard;
        public string idleClip = "DoubleChance";
        public string spinClip = "DoubleChanceSpin";
        public float spinSeconds = 3f;
        public float resultSeconds = 2f;

        [Header("Texts")]
        public Text balanceTxt;
        public Text inPlayTxt;
        public Text timerTxt;
        public Text messageTxt;
        public Text chipTxt;
        // The popups of the group buttons (each with a "WinTxt" child); set on the statics in Awake.
        public GameObject totalPlayInfoPanel;
        public GameObject totalPlayInfoPanelR;

        [Header("Bets")]
        public ButtonDC[] seatButtons;
        public Button[] chipButtons;
        public int[] chipValues;
        public int selectedChip;

        Dictionary<string, ButtonDC> seats = new Dictionary<string, ButtonDC>();
        // The seat of each bet request sent and not answered yet (the bet reply names none).
        Queue<KeyValuePair<string, int>> pendingBets = new Queue<KeyValuePair<string, int>>();
        int doubleBetLimit;
        int inPlay;
        bool bettingOpen;
        bool spinning;
        ResetData pendingReset;

        void Awake()
        {
            totalPlayInfoUI = totalPlayInfoPanel;
            totalPlayInfoRUI = totalPlayInfoPanelR;
            foreach (ButtonDC b in seatButtons) seats[b.name] = b;
            for (int i = 0; i < chipButtons.Length; i++)
            {
                int index = i;
                chipButtons[i].onClick.AddListener(() => SelectChip(index));
            }
            chipTxt.text = selectedChip.ToString();
        }

        public void SelectChip(int index)
        {
            audioManager.PlayMusic(Music.CHIPS);
            selectedChip = chipValues[index];
            for (int i = 0; i < chipButtons.Length; i++)
                chipButtons[i].transform.localScale = i == index ? new Vector3(1.2f, 1.2f, 1.2f) : Vector3.one;
            chipTxt.text = selectedChip.ToString();
        }

        #region bets

        // A seat's left click.
        public void PlaceBet(string seat)
        {
            if (!CanBet()) return;
            if (selectedChip > GameController.Instance.playerBalance)
            {
                ShowMessage(Constants.NOT_ENOUGH_POINTS);
                return;
            }
            if (Stake(seat) + selectedChip > doubleBetLimit)
            {
                ShowMessage(Constants.MAX_LIMIT_REACHED);
                return;
            }
            audioManager.PlayMusic(Music.BUTTON);
            SFSObject d = new SFSObject();
            d.PutText("seat", seat);
            d.PutInt("bet", selectedChip);
            Send("bet", d, seat, selectedChip);
        }

        // A seat's right click: the server takes off the seat's last stake.
        public void UndoSeat(string seat)
        {
            if (!CanBet() || Stake(seat) == 0) return;
            audioManager.PlayMusic(Music.UNDO);
            SFSObject d = new SFSObject();
            d.PutText("seat", seat);
            Send("clrsb", d);
        }

        // A row (seats n0-n9) or column (seats 0n-9n) of section 2, each seat staked with the selected chip.
        public void SendBetArrayRequest(int section, bool row, int tab, string name, Action<Exception> onError)
        {
            if (!CanBet()) return;
            int n = Convert.ToInt32(name);
            ISFSArray bets = new SFSArray();
            bool overLimit = false;
            for (int i = 0; i < 10; i++)
            {
                string seat = (row ? n * 10 + i : i * 10 + n).ToString("D2");
                if (Stake(seat) + selectedChip > doubleBetLimit) overLimit = true;
                bets.AddSFSObject(SeatObject(seat, selectedChip));
            }
            if (selectedChip * 10 > GameController.Instance.playerBalance)
            {
                onError(new NotEnoughCoinsException());
                ShowMessage(Constants.NOT_ENOUGH_POINTS);
                return;
            }
            if (overLimit)
            {
                onError(new MaxLimitReachedException());
                ShowMessage(Constants.MAX_LIMIT_REACHED);
                return;
            }
            SFSObject d = new SFSObject();
            d.PutSFSArray("seats", bets);
            Send("betarr", d);
        }

        // A group button's right click: {seat, bet = its last stake} for each staked seat of the group.
        public void SendUndoGroupBetRequest(ISFSArray bets)
        {
            if (!CanBet()) return;
            SFSObject d = new SFSObject();
            d.PutSFSArray("seats", bets);
            Send("clrmb", d);
        }

        public void ClearBets()
        {
            if (!CanBet() || inPlay == 0) return;
            audioManager.PlayMusic(Music.BUTTON);
            Send("clear", new SFSObject());
        }

        public void DoubleBets()
        {
            if (!CanBet() || inPlay == 0) return;
            if (inPlay > GameController.Instance.playerBalance)
            {
                ShowMessage(Constants.NOT_ENOUGH_POINTS);
                return;
            }
            foreach (int stake in seatBetDict.Values)
            {
                if (stake * 2 > doubleBetLimit)
                {
                    ShowMessage(Constants.MAX_LIMIT_REACHED);
                    return;
                }
            }
            audioManager.PlayMusic(Music.BUTTON);
            Send("double", new SFSObject());
        }

        public void Rebet()
        {
            if (!CanBet()) return;
            audioManager.PlayMusic(Music.BUTTON);
            Send("reBet", new SFSObject());
        }

        // One stake of the selected chip on a seat the server picks.
        public void RandomBet()
        {
            if (!CanBet()) return;
            if (selectedChip > GameController.Instance.playerBalance)
            {
                ShowMessage(Constants.NOT_ENOUGH_POINTS);
                return;
            }
            audioManager.PlayMusic(Music.BUTTON);
            SFSObject d = new SFSObject();
            d.PutInt("count", 1);
            d.PutInt("bet", selectedChip);
            Send("randomBet", d);
        }

        bool CanBet()
        {
            if (!bettingOpen) ShowMessage(NO_MORE_BETS);
            return bettingOpen;
        }

        void Send(string cmd, ISFSObject d, string seat = null, int chip = 0)
        {
            pendingBets.Enqueue(new KeyValuePair<string, int>(seat, chip));
            SFSConnect.Instance.SendExtensionRequest(cmd, d);
        }

        // Each bet command gets one reply (or bet_error), in order.
        KeyValuePair<string, int> Answered()
        {
            return pendingBets.Count > 0 ? pendingBets.Dequeue() : default(KeyValuePair<string, int>);
        }

        static ISFSObject SeatObject(string seat, int bet)
        {
            SFSObject o = new SFSObject();
            o.PutText("seat", seat);
            o.PutInt("bet", bet);
            return o;
        }

        int Stake(string seat)
        {
            return seatBetDict.ContainsKey(seat) ? seatBetDict[seat] : 0;
        }

        // The seat's stake is now bet: a rise is one more stake in its history, a fall takes stakes off the end.
        void SetStake(string seat, int bet)
        {
            int diff = bet - Stake(seat);
            if (bet > 0) seatBetDict[seat] = bet;
            else seatBetDict.Remove(seat);
            ButtonDC b;
            if (!seats.TryGetValue(seat, out b)) return;
            while (diff < 0 && b.betHistory.Count > 0)
            {
                diff += b.betHistory[b.betHistory.Count - 1];
                b.betHistory.RemoveAt(b.betHistory.Count - 1);
            }
            if (diff > 0) b.betHistory.Add(diff);
            b.betTxt.text = bet > 0 ? bet.ToString() : string.Empty;
        }

        // Seat arrays come as {seat, bet = the seat's stake now}.
        void SetStakes(ISFSArray bets)
        {
            foreach (ISFSObject s in bets)
                SetStake(s.GetText("seat"), s.GetInt("bet"));
            GroupBtnDC.RefreshInfoUI();
        }

        void ClearStakes()
        {
            seatBetDict.Clear();
            foreach (ButtonDC b in seatButtons)
            {
                b.betHistory.Clear();
                b.betTxt.text = string.Empty;
            }
            GroupBtnDC.RefreshInfoUI();
        }

        void ShowAmounts(int balance, int inplay)
        {
            inPlay = inplay;
            balanceTxt.text = balance.ToString();
            inPlayTxt.text = inplay.ToString();
        }

        void ShowMessage(string msg)
        {
            messageTxt.text = msg;
            UIManager.Instance.UpdateStatusMsg(msg);
        }

        public override void UpdateBetResponse(int balance, int inplay)
        {
            var bet = Answered();
            if (bet.Key != null)
            {
                SetStake(bet.Key, Stake(bet.Key) + bet.Value);
                GroupBtnDC.RefreshInfoUI();
            }
            ShowAmounts(balance, inplay);
        }

        public override void UpdateBetArrResponse(ISFSArray bets, int inplay, int balance)
        {
            Answered();
            SetStakes(bets);
            ShowAmounts(balance, inplay);
        }

        public override void UpdateClrSbResponse(int balance, string seatNo, int seatBet, int inplay)
        {
            Answered();
            SetStake(seatNo, seatBet);
            GroupBtnDC.RefreshInfoUI();
            ShowAmounts(balance, inplay);
        }

        public override void UpdateClrMbResponse(ISFSArray bets, int balance, int inplay)
        {
            Answered();
            SetStakes(bets);
            ShowAmounts(balance, inplay);
        }

        public override void UpdateClearResponse(int balance, int inplay)
        {
            Answered();
            ClearStakes();
            ShowAmounts(balance, inplay);
        }

        public override void UpdateDoubleResponse(int balance, int inplay, ISFSArray seats)
        {
            Answered();
            SetStakes(seats);
            ShowAmounts(balance, inplay);
        }

        public override void UpdateRebetResponse(ISFSArray seats, int balance, int inplay)
        {
            Answered();
            SetStakes(seats);
            ShowAmounts(balance, inplay);
        }

        public override void UpdateRandomBetResponse(ISFSArray bets, int balance, int inplay)
        {
            Answered();
            SetStakes(bets);
            ShowAmounts(balance, inplay);
        }

        public override void UpdateBetErrorResponse()
        {
            Answered();
            ShowMessage(BET_REFUSED);
        }

        #endregion

        #region round

        public override void UpdateInitResponse(string playerName, int playerBalance, int totalBetAmount, string spinNumber, int countDown, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted, PreviousSpinDetails pb, string spinID, string nextSpin, bool autoClaimStatus, int gameTime, string cardData)
        {
            this.doubleBetLimit = doubleBetLimit;
            this.powerSpinMode = powerSpinMode;
            this.powerSpinValue = powerSpinValue;
            ShowAmounts(playerBalance, totalBetAmount);
            timerTxt.text = countDown.ToString();
            bettingOpen = !gameStarted;
            ShowMessage(gameStarted ? NO_MORE_BETS : PLACE_BETS);
            ShowHistory(spinHistory);
            Result.text = cardData;
            wheel.ShowPowerModeAfterSpin(powerSpinValue, powerSpinMode);
        }

        public override void UpdateCurrentTimeResponse(int sec)
        {
            timerTxt.text = sec.ToString();
        }

        public override void UpdateStopBettingResponse()
        {
            bettingOpen = false;
            ShowMessage(NO_MORE_BETS);
            audioManager.PlayMusic(Music.NO_MORE_BET);
        }

        public override void UpdateLuckyResponse(string tc, bool hasWin, int totalAmount, int win, TotalWinAmount winData, List<SpinHistory> luckyNos, int playerBalance, string luckyGameID, bool powerSpinMode, int powerSpinValue)
        {
            bettingOpen = false;
            this.powerSpinMode = powerSpinMode;
            this.powerSpinValue = powerSpinValue;
            StartCoroutine(SpinToResult(tc, hasWin, win, winData, luckyNos, playerBalance));
        }

        // The centre turns; its clip ends in InnerWheelDC.OnXAnimComplete, which shows the power spin badge.
        IEnumerator SpinToResult(string tc, bool hasWin, int win, TotalWinAmount winData, List<SpinHistory> luckyNos, int balance)
        {
            spinning = true;
            winDialog.DisableDia();
            highlight.Reset();
            wheel.CancelTweens();
            Result.text = string.Empty;
            audioManager.StartWheelSpin();
            wheel.StartCenterWheelRotation(spinClip);
            yield return new WaitForSeconds(spinSeconds);

            audioManager.StopWheelSpin();
            audioManager.PlayMusic(Music.WHEEL_STOP);
            wheel.StopCenterWheelRotation(idleClip);
            Result.text = tc;
            wheel.ScalePowerModeOnSpin(powerSpinValue, powerSpinMode);
            Highlight(tc);
            ShowHistory(luckyNos);
            balanceTxt.text = balance.ToString();
            if (hasWin)
            {
                winDialog.SetWinData(win.ToString(), winData.singleWin.ToString(), winData.doubleWin.ToString(), winData.tripleWin.ToString());
                winDialog.EnableDialog(true);
                wheel.ThrowCoins();
                audioManager.PlayMusic(Music.WIN);
                ShowMessage("YOU WIN " + win);
            }
            else
            {
                ShowMessage("RESULT " + tc);
            }
            yield return new WaitForSeconds(resultSeconds);

            spinning = false;
            if (pendingReset != null)
            {
                ApplyReset(pendingReset);
                pendingReset = null;
            }
        }

        // Outer ring: the draw; middle: its first digit; inner: its last digit.
        void Highlight(string tc)
        {
            highlight.gameObject.SetActive(true);
            Ring(highlight.outerHighlight, tc);
            Ring(highlight.midHighlight, tc.Substring(0, 1));
            Ring(highlight.innerHighlight, tc.Substring(tc.Length - 1));
            highlight.frame.SetActive(true);
            highlight.HighLightBG.SetActive(true);
            highlight.sparkle.SetActive(true);
            highlight.PlayHighlightAnim();
        }

        static void Ring(GameObject ring, string text)
        {
            ring.SetActive(true);
            ring.transform.GetChild(0).GetComponent<Text>().text = text;
        }

        // Newest first, as the server lists them.
        void ShowHistory(List<SpinHistory> history)
        {
            scoreCard.ClearHistory();
            for (int i = 0; i < history.Count && i < scoreCard.gamePlayHis.Length; i++)
                scoreCard.UpdateGamePlayHistory(i, history[i].luckyNo, history[i].bonus, history[i].drawTime);
        }

        // A reset that comes while the centre still turns waits for the result to be shown.
        public override void UpdateResetResponse(ResetData data, string spinID)
        {
            if (spinning) pendingReset = data;
            else ApplyReset(data);
        }

        void ApplyReset(ResetData data)
        {
            ClearStakes();
            pendingBets.Clear();
            ShowAmounts(GameController.Instance.playerBalance, 0);
            timerTxt.text = data.countDown.ToString();
            highlight.Reset();
            wheel.ShowPowerModeOnReset(powerSpinValue, powerSpinMode);
            bettingOpen = true;
            ShowMessage(PLACE_BETS);
            audioManager.PlayMusic(Music.PLACE_BETS);
        }

        #endregion
    }
}
