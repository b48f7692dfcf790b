using System;
using System.Collections;
using System.Collections.Generic;
using Aptitude;
using GameUtil;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

namespace TC1
{
    // The Triple Chance screen: stakes on the seats 0-9, 00-99 and 000-999 (alone or a row/column at a
    // time) and the round that UIManager hands on.
    public class Game : BaseGame
    {
        public const string PLACE_BETS = "PLACE YOUR BETS";
        public const string NO_MORE_BETS = "NO MORE BETS";
        public const string BET_REFUSED = "BET NOT ACCEPTED";

        // The group total panels: totalPlayInfoUI beside the 3-digit grid, totalPlayInfoRUI beside the 2-digit one.
        public static GameObject totalPlayInfoUI;
        public static GameObject totalPlayInfoRUI;

        public AudioManager_TC audioManager;
        public BetChipController_TC betChipsController;
        public tripleNumberPanelSwitch rightPanel;
        public GameObject totalPlayInfo;
        public GameObject totalPlayInfoR;
        public GameObject insuffBalanceBox;
        public GameObject insuffBalanceBoxR;
        public Text Result;
        public Dictionary<string, int> seatBetDict = new Dictionary<string, int>();
        public int tripleBetTabIndex;
        public bool powerSpinMode;
        public int powerSpinValue = 1;

        [Header("Round")]
        // The digit wheels: hundreds, tens, units.
        public Wheel_TC[] wheels;
        public Wheel wheel;
        public Highlight highlight;
        public WinDialog winDialog;
        public ScoreCard_TC scoreCard;
        public string centerWheelClip = "InnerWheel";
        public string centerWheelIdleClip = "TripleChanceTimer";
        public float resultSeconds = 3f;

        [Header("Texts")]
        public Text balanceTxt;
        public Text inPlayTxt;
        public Text timerTxt;
        public Text messageTxt;

        int singleBetLimit, doubleBetLimit, tripleBetLimit;
        int inPlay;
        bool bettingOpen;
        bool spinning;
        int wheelsStopped;
        ResetData pendingReset;
        Dictionary<string, ButtonTC> seats;
        // Requests waiting for their reply, in order: the seat and chip of a `bet`, else null.
        Queue<KeyValuePair<string, int>> pending = new Queue<KeyValuePair<string, int>>();

        void Awake()
        {
            totalPlayInfoUI = totalPlayInfo;
            totalPlayInfoRUI = totalPlayInfoR;
            for (int i = 0; i < rightPanel.tripleBetTabHeader.Length; i++)
            {
                int tab = i;
                rightPanel.tripleBetTabHeader[i].onClick.AddListener(() => rightPanel.panSwitcher(tab));
            }
            foreach (Wheel_TC w in wheels)
                w.OnSpinComplete += OnWheelStopped;
        }

        void Start()
        {
            rightPanel.Switch(tripleBetTabIndex);
        }

        public void PlayMusic(Music music)
        {
            audioManager.PlayMusic(music);
        }

        public void UpdateStatusMsg(string msg)
        {
            messageTxt.text = msg;
        }

        #region bets

        // A seat's click: one stake of the selected chip.
        public void SendBetRequest(string seat)
        {
            if (!bettingOpen)
            {
                UpdateStatusMsg(NO_MORE_BETS);
                return;
            }
            int chip = betChipsController.curSelectedChip;
            Exception e = CheckStakes(new List<string> { seat }, chip);
            if (e != null)
            {
                UpdateStatusMsg(e is NotEnoughCoinsException ? Constants_TC.NOT_ENOUGH_POINTS : Constants_TC.MAX_LIMIT_REACHED);
                return;
            }
            PlayMusic(Music.CHIPS);
            SFSObject d = new SFSObject();
            d.PutText("seat", seat);
            d.PutInt("bet", chip);
            Send("bet", d, seat, chip);
        }

        // A seat's right click: takes back its last stake.
        public void SendClearSeatRequest(string seat)
        {
            if (!bettingOpen || Stake(seat) == 0) return;
            PlayMusic(Music.UNDO);
            SFSObject d = new SFSObject();
            d.PutText("seat", seat);
            Send("clrsb", d);
        }

        // A row or column button: the selected chip on each of its ten seats.
        public void SendBetArrayRequest(GroupBtnScript.Section section, bool row, int tab, string name, Action<Exception> onError)
        {
            if (!bettingOpen)
            {
                UpdateStatusMsg(NO_MORE_BETS);
                return;
            }
            int chip = betChipsController.curSelectedChip;
            List<string> group = GroupSeats(section, row, tab, Convert.ToInt32(name));
            Exception e = CheckStakes(group, chip);
            if (e != null)
            {
                onError(e);
                return;
            }
            ISFSArray bets = new SFSArray();
            foreach (string seat in group)
                bets.AddSFSObject(SeatObject(seat, chip));
            SFSObject d = new SFSObject();
            d.PutSFSArray("seats", bets);
            Send("betarr", d);
        }

        // A group button's right click: {seat, bet = its last stake} for each staked seat of the group.
        public void SendUndoGroupBetRequest(ISFSArray bets)
        {
            if (!bettingOpen || bets.Count == 0) return;
            SFSObject d = new SFSObject();
            d.PutSFSArray("seats", bets);
            Send("clrmb", d);
        }

        public void ClearBets()
        {
            if (!bettingOpen || inPlay == 0) return;
            PlayMusic(Music.BUTTON);
            Send("clear", new SFSObject());
        }

        public void DoubleBets()
        {
            if (!bettingOpen || inPlay == 0) return;
            if (inPlay > GameController.Instance.playerBalance)
            {
                UpdateStatusMsg(Constants_TC.NOT_ENOUGH_POINTS);
                return;
            }
            foreach (KeyValuePair<string, int> s in seatBetDict)
            {
                if (s.Value * 2 > Limit(s.Key))
                {
                    UpdateStatusMsg(Constants_TC.MAX_LIMIT_REACHED);
                    return;
                }
            }
            PlayMusic(Music.BUTTON);
            Send("double", new SFSObject());
        }

        public void Rebet()
        {
            if (!bettingOpen) return;
            PlayMusic(Music.BUTTON);
            Send("reBet", new SFSObject());
        }

        // One stake of the selected chip on a 3-digit seat that the server picks.
        public void RandomBet()
        {
            if (!bettingOpen) return;
            int chip = betChipsController.curSelectedChip;
            if (chip > GameController.Instance.playerBalance)
            {
                UpdateStatusMsg(Constants_TC.NOT_ENOUGH_POINTS);
                return;
            }
            PlayMusic(Music.BUTTON);
            SFSObject d = new SFSObject();
            d.PutInt("count", 1);
            d.PutInt("bet", chip);
            Send("randomBet", d);
        }

        void Send(string cmd, SFSObject data, string seat = null, int chip = 0)
        {
            pending.Enqueue(new KeyValuePair<string, int>(seat, chip));
            SFSConnect.Instance.SendExtensionRequest(cmd, data);
        }

        KeyValuePair<string, int> Replied()
        {
            return pending.Count > 0 ? pending.Dequeue() : new KeyValuePair<string, int>();
        }

        // Balance first, then the limit of each seat's section.
        Exception CheckStakes(List<string> group, int chip)
        {
            if (chip * group.Count > GameController.Instance.playerBalance)
                return new NotEnoughCoinsException();
            foreach (string seat in group)
                if (Stake(seat) + chip > Limit(seat))
                    return new MaxLimitReachedException();
            return null;
        }

        int Limit(string seat)
        {
            return seat.Length == 1 ? singleBetLimit : seat.Length == 2 ? doubleBetLimit : tripleBetLimit;
        }

        // The seats of a row or column, as GroupBtnScript numbers them.
        static List<string> GroupSeats(GroupBtnScript.Section section, bool row, int tab, int n)
        {
            List<string> group = new List<string>();
            for (int i = 0; i < 10; i++)
            {
                int two = row ? n * 10 + i : i * 10 + n;
                group.Add(section == GroupBtnScript.Section.DOUBLE ? two.ToString("D2") : (tab * 100 + two).ToString("D3"));
            }
            return group;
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

        ButtonTC Seat(string seat)
        {
            if (seats == null || !seats.ContainsKey(seat))
            {
                seats = new Dictionary<string, ButtonTC>();
                foreach (ButtonTC b in GetComponentsInChildren<ButtonTC>(true))
                    seats[b.gameObject.name] = b;
            }
            return seats.ContainsKey(seat) ? seats[seat] : null;
        }

        void SetStake(string seat, int total)
        {
            if (total > 0) seatBetDict[seat] = total;
            else seatBetDict.Remove(seat);
            ButtonTC b = Seat(seat);
            if (b != null) b.SetStake(total);
        }

        // Seat arrays come as {seat, bet = the seat's stake now}.
        void SetStakes(ISFSArray bets)
        {
            foreach (ISFSObject s in bets)
                SetStake(s.GetText("seat"), s.GetInt("bet"));
            StakesChanged();
        }

        void StakesChanged()
        {
            GroupBtnScript.RefreshInfoUI();
            for (int i = 0; i < 10; i++)
                if (i != tripleBetTabIndex)
                    rightPanel.ChangeTabSprite(i, rightPanel.IsBetExists(i) ? tripleNumberPanelSwitch.TabState.BET : tripleNumberPanelSwitch.TabState.UNSELECTED);
        }

        void ClearStakes()
        {
            foreach (string seat in new List<string>(seatBetDict.Keys))
                SetStake(seat, 0);
            StakesChanged();
        }

        void ShowAmounts(int balance, int inplay)
        {
            inPlay = inplay;
            balanceTxt.text = balance.ToString();
            inPlayTxt.text = inplay.ToString();
        }

        public override void UpdateBetResponse(int balance, int inplay)
        {
            KeyValuePair<string, int> bet = Replied();
            if (bet.Key != null)
            {
                SetStake(bet.Key, Stake(bet.Key) + bet.Value);
                StakesChanged();
            }
            ShowAmounts(balance, inplay);
        }

        public override void UpdateBetArrResponse(ISFSArray bets, int inplay, int balance)
        {
            Replied();
            SetStakes(bets);
            ShowAmounts(balance, inplay);
        }

        public override void UpdateClrSbResponse(int balance, string seatNo, int seatBet, int inplay)
        {
            Replied();
            SetStake(seatNo, seatBet);
            StakesChanged();
            ShowAmounts(balance, inplay);
        }

        public override void UpdateClrMbResponse(ISFSArray bets, int balance, int inplay)
        {
            Replied();
            SetStakes(bets);
            ShowAmounts(balance, inplay);
        }

        public override void UpdateClearResponse(int balance, int inplay)
        {
            Replied();
            ClearStakes();
            ShowAmounts(balance, inplay);
        }

        public override void UpdateDoubleResponse(int balance, int inplay, ISFSArray seats)
        {
            Replied();
            SetStakes(seats);
            ShowAmounts(balance, inplay);
        }

        public override void UpdateRebetResponse(ISFSArray seats, int balance, int inplay)
        {
            Replied();
            SetStakes(seats);
            ShowAmounts(balance, inplay);
        }

        public override void UpdateRandomBetResponse(ISFSArray bets, int balance, int inplay)
        {
            Replied();
            SetStakes(bets);
            ShowAmounts(balance, inplay);
        }

        public override void UpdateBetErrorResponse()
        {
            Replied();
            UpdateStatusMsg(BET_REFUSED);
        }

        #endregion

        #region round

        public override void UpdateInitResponse(string playerName, int playerBalance, int totalBetAmount, string spinNumber, int countDown, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted, PreviousSpinDetails pb, string spinID, string nextSpin, bool autoClaimStatus, int gameTime, string cardData)
        {
            this.singleBetLimit = singleBetLimit;
            this.doubleBetLimit = doubleBetLimit;
            this.tripleBetLimit = tripleBetLimit;
            this.powerSpinMode = powerSpinMode;
            this.powerSpinValue = powerSpinValue;
            ShowAmounts(playerBalance, totalBetAmount);
            foreach (BetDetails bd in pb.bets)
                SetStake(bd.seats, bd.chips);
            StakesChanged();
            timerTxt.text = countDown.ToString();
            bettingOpen = !gameStarted;
            UpdateStatusMsg(gameStarted ? NO_MORE_BETS : PLACE_BETS);
            ShowHistory(spinHistory);
            if (!string.IsNullOrEmpty(cardData))
            {
                Result.text = cardData;
                for (int i = 0; i < wheels.Length; i++)
                    wheels[i].StartRotationImmediate(cardData.Substring(i, 1));
            }
        }

        public override void UpdateCurrentTimeResponse(int sec)
        {
            timerTxt.text = sec.ToString();
        }

        public override void UpdateStopBettingResponse()
        {
            bettingOpen = false;
            UpdateStatusMsg(NO_MORE_BETS);
            PlayMusic(Music.NO_MORE_BET);
        }

        public override void UpdateLuckyResponse(string tc, bool hasWin, int totalAmount, int win, TotalWinAmount winData, List<SpinHistory> luckyNos, int playerBalance, string luckyGameID, bool powerSpinMode, int powerSpinValue)
        {
            bettingOpen = false;
            this.powerSpinMode = powerSpinMode;
            this.powerSpinValue = powerSpinValue;
            StartCoroutine(SpinToResult(tc, hasWin, win, winData, luckyNos, playerBalance));
        }

        // The digit wheels turn to the drawn digits; the centre wheel's clip ends in InnerWheel.OnXAnimComplete.
        IEnumerator SpinToResult(string tc, bool hasWin, int win, TotalWinAmount winData, List<SpinHistory> luckyNos, int balance)
        {
            spinning = true;
            wheelsStopped = 0;
            winDialog.DisableDia();
            highlight.StopHighlightAnim();
            highlight.Reset();
            wheel.CancelTweens();
            wheel.ShowPowerModeBeforeSpin(powerSpinValue, powerSpinMode);
            audioManager.StartWheelSpin();
            for (int i = 0; i < wheels.Length; i++)
                wheels[i].StartRotation(tc.Substring(i, 1));
            wheel.StartCenterWheelRotation(centerWheelClip);
            while (wheelsStopped < wheels.Length)
                yield return null;

            audioManager.StopWheelSpin();
            PlayMusic(Music.WHEEL_STOP);
            Result.text = tc;
            wheel.ScalePowerModeOnSpin(powerSpinValue, powerSpinMode);
            wheel.ShowPowerModeAfterSpin(powerSpinValue, powerSpinMode);
            ShowHighlight(tc);
            ShowHistory(luckyNos);
            balanceTxt.text = balance.ToString();
            if (hasWin)
            {
                winDialog.SetWinData(win.ToString(), winData.singleWin.ToString(), winData.doubleWin.ToString(), winData.tripleWin.ToString());
                winDialog.EnableDialog(true);
                wheel.ThrowCoins();
                PlayMusic(Music.WIN);
                UpdateStatusMsg("YOU WIN " + win);
            }
            else
            {
                UpdateStatusMsg("RESULT " + tc);
            }
            yield return new WaitForSeconds(resultSeconds);

            spinning = false;
            if (pendingReset != null)
            {
                ApplyReset(pendingReset);
                pendingReset = null;
            }
        }

        void OnWheelStopped(string digit)
        {
            wheelsStopped++;
        }

        // The rings show the winning triple, double and single.
        void ShowHighlight(string tc)
        {
            highlight.gameObject.SetActive(true);
            ShowRing(highlight.outerHighlight, tc);
            ShowRing(highlight.midHighlight, tc.Substring(1));
            ShowRing(highlight.innerHighlight, tc.Substring(2));
            highlight.frame.SetActive(true);
            highlight.HighLightBG.SetActive(true);
            highlight.PlayHighlightAnim();
        }

        static void ShowRing(GameObject ring, string text)
        {
            ring.SetActive(true);
            ring.transform.GetChild(0).GetComponent<Text>().text = text;
        }

        // Newest first, as the server lists them.
        void ShowHistory(List<SpinHistory> history)
        {
            Dictionary<int, SpinHistory> dict = new Dictionary<int, SpinHistory>();
            for (int i = 0; i < history.Count; i++)
                dict[i] = history[i];
            scoreCard.ShowSpinHistory(dict);
        }

        // A reset that comes while the wheels still turn waits for the result to be shown.
        public override void UpdateResetResponse(ResetData data, string spinID)
        {
            if (spinning) pendingReset = data;
            else ApplyReset(data);
        }

        void ApplyReset(ResetData data)
        {
            ClearStakes();
            ShowAmounts(GameController.Instance.playerBalance, 0);
            timerTxt.text = data.countDown.ToString();
            highlight.StopHighlightAnim();
            highlight.Reset();
            wheel.ShowPowerModeOnReset(powerSpinValue, powerSpinMode);
            wheel.StopCenterWheelRotation(centerWheelIdleClip);
            rightPanel.Reset();
            bettingOpen = true;
            UpdateStatusMsg(PLACE_BETS);
            PlayMusic(Music.PLACE_BETS);
        }

        #endregion
    }
}
