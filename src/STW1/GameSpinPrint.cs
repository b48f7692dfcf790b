using System.Collections;
using System.Collections.Generic;
using Aptitude;
using GameUtil;
using Sfs2X.Entities.Data;
using TC1;
using UnityEngine;
using UnityEngine.UI;

namespace STW1
{
    // The Spin the Wheel screen: bets on the numbers 0-9 and the round that UIManager hands on.
    public class GameSpinPrint : BaseGame
    {
        public const string PLACE_BETS = "PLACE YOUR BETS";
        public const string NO_MORE_BETS = "NO MORE BETS";
        public const string BET_REFUSED = "BET NOT ACCEPTED";

        public AudioManager_TC audioManager;
        public Text Result;
        public bool powerSpinMode;
        public int powerSpinValue = 1;

        [Header("Round")]
        public SpinWheelnew spinWheel;
        public WheelSTW wheel;
        public HighlightSTW highlight;
        public WindialogSTW winDialog;
        public ScoreCardSTW scoreCard;
        public string centerWheelClip = "InnerWheel";
        public float resultSeconds = 2f;

        [Header("Texts")]
        public Text balanceTxt;
        public Text inPlayTxt;
        public Text timerTxt;
        public Text messageTxt;
        public Text chipTxt;

        [Header("Bets")]
        // Seat i is the number i.
        public Button[] seatButtons;
        public Text[] seatBetTxts;
        public Button[] chipButtons;
        public int[] chipValues;
        public int selectedChip;

        public Dictionary<string, int> seatBetDict = new Dictionary<string, int>();
        List<string> betOrder = new List<string>();
        int singleBetLimit;
        int inPlay;
        bool bettingOpen;
        bool spinning;
        ResetData pendingReset;

        void Awake()
        {
            for (int i = 0; i < seatButtons.Length; i++)
            {
                string seat = i.ToString();
                seatButtons[i].onClick.AddListener(() => PlaceBet(seat));
            }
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

        public void PlaceBet(string seat)
        {
            if (!bettingOpen)
            {
                ShowMessage(NO_MORE_BETS);
                return;
            }
            if (selectedChip > GameController.Instance.playerBalance)
            {
                ShowMessage(Constants.NOT_ENOUGH_POINTS);
                return;
            }
            if (Stake(seat) + selectedChip > singleBetLimit)
            {
                ShowMessage(Constants.MAX_LIMIT_REACHED);
                return;
            }
            audioManager.PlayMusic(Music.BUTTON);
            ISFSArray seats = new SFSArray();
            seats.AddSFSObject(SeatObject(seat, selectedChip));
            SFSObject d = new SFSObject();
            d.PutSFSArray("seats", seats);
            SFSConnect.Instance.SendExtensionRequest("betarr", d);
        }

        // Takes the last stake off the seat that was bet last.
        public void Undo()
        {
            if (!bettingOpen || betOrder.Count == 0) return;
            audioManager.PlayMusic(Music.UNDO);
            SFSObject d = new SFSObject();
            d.PutText("seat", betOrder[betOrder.Count - 1]);
            SFSConnect.Instance.SendExtensionRequest("clrsb", d);
        }

        public void ClearBets()
        {
            if (!bettingOpen || inPlay == 0) return;
            audioManager.PlayMusic(Music.BUTTON);
            SFSConnect.Instance.SendExtensionRequest("clear", new SFSObject());
        }

        public void DoubleBets()
        {
            if (!bettingOpen || inPlay == 0) return;
            if (inPlay > GameController.Instance.playerBalance)
            {
                ShowMessage(Constants.NOT_ENOUGH_POINTS);
                return;
            }
            foreach (int stake in seatBetDict.Values)
            {
                if (stake * 2 > singleBetLimit)
                {
                    ShowMessage(Constants.MAX_LIMIT_REACHED);
                    return;
                }
            }
            audioManager.PlayMusic(Music.BUTTON);
            SFSConnect.Instance.SendExtensionRequest("double", new SFSObject());
        }

        public void Rebet()
        {
            if (!bettingOpen) return;
            audioManager.PlayMusic(Music.BUTTON);
            SFSConnect.Instance.SendExtensionRequest("reBet", new SFSObject());
        }

        // One stake of the selected chip on a number the server picks.
        public void RandomBet()
        {
            if (!bettingOpen) return;
            if (selectedChip > GameController.Instance.playerBalance)
            {
                ShowMessage(Constants.NOT_ENOUGH_POINTS);
                return;
            }
            audioManager.PlayMusic(Music.BUTTON);
            SFSObject d = new SFSObject();
            d.PutInt("count", 1);
            d.PutInt("bet", selectedChip);
            SFSConnect.Instance.SendExtensionRequest("randomBet", d);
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

        void SetStake(string seat, int bet)
        {
            if (bet > Stake(seat)) betOrder.Add(seat);
            if (bet > 0) seatBetDict[seat] = bet;
            else seatBetDict.Remove(seat);
            seatBetTxts[int.Parse(seat)].text = bet > 0 ? bet.ToString() : string.Empty;
        }

        // Seat arrays come as {seat, bet = the seat's stake now}.
        void SetStakes(ISFSArray seats)
        {
            foreach (ISFSObject s in seats)
                SetStake(s.GetText("seat"), s.GetInt("bet"));
        }

        void ClearStakes()
        {
            seatBetDict.Clear();
            betOrder.Clear();
            foreach (Text t in seatBetTxts) t.text = string.Empty;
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
        }

        public override void UpdateBetArrResponse(ISFSArray bets, int inplay, int balance)
        {
            SetStakes(bets);
            ShowAmounts(balance, inplay);
        }

        public override void UpdateRandomBetResponse(ISFSArray bets, int balance, int inplay)
        {
            SetStakes(bets);
            ShowAmounts(balance, inplay);
        }

        public override void UpdateDoubleResponse(int balance, int inplay, ISFSArray seats)
        {
            SetStakes(seats);
            ShowAmounts(balance, inplay);
        }

        public override void UpdateRebetResponse(ISFSArray seats, int balance, int inplay)
        {
            SetStakes(seats);
            ShowAmounts(balance, inplay);
        }

        public override void UpdateClrSbResponse(int balance, string seatNo, int seatBet, int inplay)
        {
            int last = betOrder.LastIndexOf(seatNo);
            if (last >= 0) betOrder.RemoveAt(last);
            SetStake(seatNo, seatBet);
            ShowAmounts(balance, inplay);
        }

        public override void UpdateClearResponse(int balance, int inplay)
        {
            ClearStakes();
            ShowAmounts(balance, inplay);
        }

        public override void UpdateBetErrorResponse()
        {
            ShowMessage(BET_REFUSED);
        }

        #endregion

        #region round

        public override void UpdateInitResponse(string playerName, int playerBalance, int totalBetAmount, string spinNumber, int countDown, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted, PreviousSpinDetails pb, string spinID, string nextSpin, bool autoClaimStatus, int gameTime, string cardData)
        {
            this.singleBetLimit = singleBetLimit;
            this.powerSpinMode = powerSpinMode;
            this.powerSpinValue = powerSpinValue;
            ShowAmounts(playerBalance, totalBetAmount);
            timerTxt.text = countDown.ToString();
            bettingOpen = !gameStarted;
            ShowMessage(gameStarted ? NO_MORE_BETS : PLACE_BETS);
            ShowHistory(spinHistory);
            if (!string.IsNullOrEmpty(cardData))
            {
                Result.text = cardData;
                spinWheel.temp = int.Parse(cardData);
                spinWheel.startRotationImmediate(cardData, 0);
            }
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
            StartCoroutine(SpinToResult(tc, hasWin, win, luckyNos, playerBalance));
        }

        // The wheel turns to the drawn number; the centre's clip ends in InnerWheelSTW.OnXAnimComplete.
        IEnumerator SpinToResult(string tc, bool hasWin, int win, List<SpinHistory> luckyNos, int balance)
        {
            spinning = true;
            winDialog.DisableDia();
            highlight.StopHighlightAnim();
            highlight.Reset();
            audioManager.PlayMusic(Music.WHEEL_SPIN);
            spinWheel.temp = int.Parse(tc);
            spinWheel.startRotation(tc, 0);
            wheel.StartCenterWheelRotation(centerWheelClip);
            yield return new WaitForSeconds(spinWheel.swNum * spinWheel.randomTime);

            audioManager.PlayMusic(Music.WHEEL_STOP);
            Result.text = tc;
            wheel.ScalePowerModeOnSpin(powerSpinValue, powerSpinMode);
            highlight.HighLightBG.SetActive(true);
            highlight.PlayHighlightAnim();
            ShowHistory(luckyNos);
            scoreCard.ShowScoreCardAnim();
            balanceTxt.text = balance.ToString();
            if (hasWin)
            {
                winDialog.SetWinData(win.ToString(), powerSpinValue);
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

        // Newest first, as the server lists them.
        void ShowHistory(List<SpinHistory> history)
        {
            scoreCard.ClearHistory();
            for (int i = 0; i < history.Count && i < scoreCard.gamePlayHis.Length; i++)
                scoreCard.UpdateGamePlayHistory(i, history[i].luckyNo, history[i].bonus, history[i].drawTime);
        }

        // A reset that comes while the wheel still turns waits for the result to be shown.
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
            bettingOpen = true;
            ShowMessage(PLACE_BETS);
            audioManager.PlayMusic(Music.PLACE_BETS);
        }

        #endregion
    }
}
