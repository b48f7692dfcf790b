using System;
using System.Collections.Generic;
using Aptitude;
using GameUtil;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

namespace EuropeanRoulette2
{
    // The roulette table: chips, number and group seats with their stake markers, the bet controls,
    // the wheel and ball, the power spin slot, the win dialog and the history. Every stake shown is
    // the total that the server's reply gives for the seat.
    public class GameR : BaseGame
    {
        public const string PLACE_YOUR_BETS = "PLACE YOUR BETS";
        public const string NO_MORE_BETS = "NO MORE BETS";
        public const string BET_NOT_ACCEPTED = "BET NOT ACCEPTED";

        // Pockets of the European wheel in order around it, from 0.
        static readonly int[] wheelOrder = { 0, 32, 15, 19, 4, 21, 2, 25, 17, 34, 6, 27, 13, 36, 11, 30, 8, 23, 10, 5, 24, 16, 33, 1, 20, 14, 31, 9, 22, 18, 29, 7, 28, 12, 35, 3, 26 };
        static readonly int[] reds = { 1, 3, 5, 7, 9, 12, 14, 16, 18, 19, 21, 23, 25, 27, 30, 32, 34, 36 };

        public BetChipController_RT betChipsController;
        public AudioManager_RT audioManager;

        [Space]
        public Text balanceTxt;
        public Text inPlayTxt;
        public Text timerTxt;
        public Text statusMsgTxt;
        public Text resultTxt;
        public Text powerSpinTxt;
        public Text[] historyTxts;

        [Space]
        public Transform wheel;
        public Ball_RT ball;
        public float ballTrack = 200;
        public float ballPocket = 140;
        public float ballSpeed = 10;
        public float spinTime = 4f;
        public BonusSlot bonusSlot;

        [Space]
        public BetHightlight_RT betHighlightPrefab;
        public Windialog2X winDialog;
        public GameObject winPanel;
        public Text winTxt;

        [Space]
        public int lastChanceSec = 5;
        public int randomBetCount = 5;

        public Dictionary<string, int> seatBetDict = new Dictionary<string, int>();
        Dictionary<string, Transform> seats = new Dictionary<string, Transform>();
        Dictionary<string, BetHightlight_RT> markers = new Dictionary<string, BetHightlight_RT>();

        int balance, inPlay, singleBetLimit;
        bool bettingOpen;

        // The draw being spun; shown when the wheel stops.
        int luckyNumber, winAmount, powerSpinValue = 1;
        bool hasWin;
        List<SpinHistory> luckyNos;

        void Awake()
        {
            foreach (Button_RT b in GetComponentsInChildren<Button_RT>(true))
                seats[b.name] = b.transform;
            foreach (GroupButton_RT g in GetComponentsInChildren<GroupButton_RT>(true))
                seats[g.name] = g.transform;
            ball.enabled = false;
        }

        void Start()
        {
            betChipsController.SelectChip(0);
            HideResult();
        }

        public void PlayMusic(Music music)
        {
            audioManager.PlayMusic(music);
        }

        public void UpdateStatusMsg(string msg)
        {
            statusMsgTxt.text = msg;
        }

        #region Bets

        // Sends one chip of the selected value on a seat (a number or a group name). Balance and
        // the seat limit are checked here; a failed check goes to onError and nothing is sent.
        public void SendBetRequest(string seat, string group, Action<Exception> onError)
        {
            if (!CanBet()) return;
            int chips = betChipsController.curSelectedChip;
            if (chips > balance)
            {
                onError(new NotEnoughCoinsException());
                return;
            }
            if (SeatBet(seat) + chips > singleBetLimit)
            {
                onError(new MaxLimitReachedException());
                return;
            }
            ISFSObject s = new SFSObject();
            s.PutText("seat", seat);
            s.PutInt("bet", chips);
            if (group != string.Empty)
                s.PutText("groupId", group);
            ISFSArray arr = new SFSArray();
            arr.AddSFSObject(s);
            SFSObject d = new SFSObject();
            d.PutSFSArray("seats", arr);
            Send("betarr", d);
        }

        // Takes the seat's last stake off.
        public void SendUndoRequest(string seat)
        {
            if (!CanBet()) return;
            SFSObject d = new SFSObject();
            d.PutText("seat", seat);
            Send("clrsb", d);
        }

        public void ClearBets()
        {
            PlayMusic(Music.BUTTON);
            if (!CanBet() || seatBetDict.Count == 0) return;
            Send("clear", new SFSObject());
        }

        public void DoubleBets()
        {
            PlayMusic(Music.BUTTON);
            if (!CanBet() || seatBetDict.Count == 0) return;
            if (inPlay > balance)
            {
                ShowBetError(new NotEnoughCoinsException());
                return;
            }
            foreach (int bet in seatBetDict.Values)
            {
                if (bet * 2 > singleBetLimit)
                {
                    ShowBetError(new MaxLimitReachedException());
                    return;
                }
            }
            Send("double", new SFSObject());
        }

        public void Rebet()
        {
            PlayMusic(Music.BUTTON);
            if (!CanBet()) return;
            Send("reBet", new SFSObject());
        }

        public void RandomBet()
        {
            PlayMusic(Music.BUTTON);
            if (!CanBet()) return;
            int chips = betChipsController.curSelectedChip;
            if (chips * randomBetCount > balance)
            {
                ShowBetError(new NotEnoughCoinsException());
                return;
            }
            SFSObject d = new SFSObject();
            d.PutInt("count", randomBetCount);
            d.PutInt("bet", chips);
            Send("randomBet", d);
        }

        public void ShowBetError(Exception e)
        {
            if (e is NotEnoughCoinsException)
                UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
            else if (e is MaxLimitReachedException)
                UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
        }

        bool CanBet()
        {
            if (!bettingOpen)
                UpdateStatusMsg(NO_MORE_BETS);
            return bettingOpen;
        }

        int SeatBet(string seat)
        {
            return seatBetDict.ContainsKey(seat) ? seatBetDict[seat] : 0;
        }

        void Send(string cmd, ISFSObject data)
        {
            Debug.Log("RT request: " + cmd);
            SFSConnect.Instance.SendExtensionRequest(cmd, data);
        }

        // Shows the seat's total stake on its marker (made on the first stake, removed at 0). The
        // value label pops up with the change.
        void SetSeatBet(string seat, int total)
        {
            int change = total - SeatBet(seat);
            if (total <= 0)
            {
                seatBetDict.Remove(seat);
                RemoveMarker(seat);
                return;
            }
            seatBetDict[seat] = total;
            if (!seats.ContainsKey(seat)) return;
            BetHightlight_RT m;
            if (!markers.TryGetValue(seat, out m))
            {
                m = Instantiate(betHighlightPrefab, seats[seat]);
                m.name = "Bet";
                m.seat = seats[seat].GetComponent<Button_RT>() != null;
                m.seatNo = seat;
                m.gameObject.SetActive(true);
                markers[seat] = m;
            }
            m.transform.GetChild(0).GetComponentInChildren<Text>().text = total.ToString();
            m.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = (change > 0 ? "+" : "") + change;
            m.EnableChipHighlightValue();
        }

        void SetSeatBets(ISFSArray arr)
        {
            foreach (ISFSObject o in arr)
                SetSeatBet(o.GetText("seat"), o.GetInt("bet"));
        }

        void RemoveMarker(string seat)
        {
            BetHightlight_RT m;
            if (markers.TryGetValue(seat, out m))
            {
                markers.Remove(seat);
                Destroy(m.gameObject);
            }
        }

        void ClearSeats()
        {
            foreach (string seat in new List<string>(markers.Keys))
                RemoveMarker(seat);
            seatBetDict.Clear();
        }

        void UpdateBalance(int balance, int inPlay)
        {
            this.balance = balance;
            this.inPlay = inPlay;
            balanceTxt.text = balance.ToString();
            inPlayTxt.text = inPlay.ToString();
            UIManager.Instance.UpdateBalance(balance);
        }

        #endregion

        #region Round

        void SpinWheel()
        {
            audioManager.StartWheelSpin();
            ball.SetballParameters(ballTrack, ballTrack, ballSpeed);
            ball.enabled = true;
            // Three turns and on until the drawn pocket is at the top, under the ball's stop.
            float step = 360f / wheelOrder.Length;
            float target = 360f - Array.IndexOf(wheelOrder, luckyNumber) * step;
            float add = 360f * 3 + ((target - wheel.localEulerAngles.z) % 360f + 360f) % 360f;
            LeanTween.cancel(wheel.gameObject);
            LeanTween.rotateAroundLocal(wheel.gameObject, Vector3.forward, add, spinTime).setOnComplete(ShowResult);
        }

        void ShowResult()
        {
            audioManager.StopWheelSpin();
            ball.enabled = false;
            ball.transform.localPosition = new Vector3(0, ballPocket, 0);
            resultTxt.text = luckyNumber + " " + ColourName(luckyNumber);
            audioManager.PlayNumberSounds(luckyNumber);
            PlayMusic(ColourMusic(luckyNumber));
            ShowHistory(luckyNos);
            if (powerSpinValue > 1)
            {
                bonusSlot.luckyNum = Mathf.Min(powerSpinValue, bonusSlot.pos.Length - 1);
                bonusSlot.stop = true;
                powerSpinTxt.text = powerSpinValue + "X";
            }
            if (hasWin)
            {
                if (powerSpinValue > 1)
                {
                    winDialog.EnableDialog(true);
                    winDialog.SetWinData(winAmount.ToString(), powerSpinValue);
                }
                else
                {
                    winPanel.SetActive(true);
                    winTxt.text = winAmount.ToString();
                }
                PlayMusic(Music.WIN);
            }
            else
            {
                PlayMusic(Music.NO_WIN);
            }
            UpdateBalance(GameController.Instance.playerBalance, inPlay);
        }

        void HideResult()
        {
            winDialog.DisableDia();
            winPanel.SetActive(false);
            powerSpinTxt.text = string.Empty;
            bonusSlot.Reset();
            bonusSlot.EnablePanle(false);
        }

        void ShowHistory(List<SpinHistory> history)
        {
            for (int i = 0; i < historyTxts.Length; i++)
            {
                historyTxts[i].text = i < history.Count ? history[i].luckyNo : string.Empty;
                int n;
                if (i < history.Count && int.TryParse(history[i].luckyNo, out n))
                    historyTxts[i].color = n == 0 ? Color.green : Array.IndexOf(reds, n) >= 0 ? Color.red : Color.black;
            }
        }

        static string ColourName(int n)
        {
            return n == 0 ? "GREEN" : Array.IndexOf(reds, n) >= 0 ? "RED" : "BLACK";
        }

        static Music ColourMusic(int n)
        {
            return n == 0 ? Music.GREEN : Array.IndexOf(reds, n) >= 0 ? Music.RED : Music.BLACK;
        }

        #endregion

        #region Responses

        public override void UpdateInitResponse(string playerName, int playerBalance, int totalBetAmount, string spinNumber, int countDown, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted, PreviousSpinDetails pb, string spinID, string nextSpin, bool autoClaimStatus, int gameTime, string cardData)
        {
            this.singleBetLimit = singleBetLimit;
            UpdateBalance(playerBalance, totalBetAmount);
            timerTxt.text = countDown.ToString();
            bettingOpen = !gameStarted;
            UpdateStatusMsg(bettingOpen ? PLACE_YOUR_BETS : NO_MORE_BETS);
            ShowHistory(spinHistory);
            int last;
            if (int.TryParse(cardData, out last))
                resultTxt.text = last + " " + ColourName(last);
            foreach (BetDetails b in pb.bets)
                SetSeatBet(b.seats, b.chips);
        }

        public override void UpdateCurrentTimeResponse(int sec)
        {
            timerTxt.text = sec.ToString();
            if (sec == lastChanceSec && bettingOpen)
                PlayMusic(Music.FINAL_CHANCE);
        }

        public override void UpdateStopBettingResponse()
        {
            bettingOpen = false;
            UpdateStatusMsg(NO_MORE_BETS);
            PlayMusic(Music.NO_MORE_BET);
            HideResult();
        }

        public override void UpdateLuckyResponse(string tc, bool hasWin, int totalAmount, int win, TotalWinAmount winData, List<SpinHistory> luckyNos, int playerBalance, string luckyGameID, bool powerSpinMode, int powerSpinValue)
        {
            bettingOpen = false;
            luckyNumber = int.Parse(tc);
            this.hasWin = hasWin;
            winAmount = win;
            this.powerSpinValue = powerSpinValue;
            this.luckyNos = luckyNos;
            resultTxt.text = string.Empty;
            HideResult();
            if (powerSpinMode)
            {
                bonusSlot.EnablePanle(true);
                bonusSlot.Init();
                bonusSlot.spin = true;
            }
            SpinWheel();
        }

        public override void UpdateResetResponse(ResetData data, string spinID)
        {
            ClearSeats();
            UpdateBalance(GameController.Instance.playerBalance, 0);
            timerTxt.text = data.countDown.ToString();
            bettingOpen = true;
            UpdateStatusMsg(PLACE_YOUR_BETS);
            PlayMusic(Music.PLACE_BETS);
        }

        public override void UpdateBetResponse(int balance, int inplay)
        {
            UpdateBalance(balance, inplay);
        }

        public override void UpdateBetArrResponse(ISFSArray bets, int inplay, int balance)
        {
            SetSeatBets(bets);
            UpdateBalance(balance, inplay);
        }

        public override void UpdateClrSbResponse(int balance, string seatNo, int seatBet, int inplay)
        {
            SetSeatBet(seatNo, seatBet);
            UpdateBalance(balance, inplay);
        }

        public override void UpdateClrMbResponse(ISFSArray bets, int balance, int inplay)
        {
            SetSeatBets(bets);
            UpdateBalance(balance, inplay);
        }

        public override void UpdateClearResponse(int balance, int inplay)
        {
            ClearSeats();
            UpdateBalance(balance, inplay);
        }

        public override void UpdateDoubleResponse(int balance, int inplay, ISFSArray seats)
        {
            SetSeatBets(seats);
            UpdateBalance(balance, inplay);
        }

        public override void UpdateRebetResponse(ISFSArray seats, int balance, int inplay)
        {
            SetSeatBets(seats);
            UpdateBalance(balance, inplay);
        }

        public override void UpdateRandomBetResponse(ISFSArray bets, int balance, int inplay)
        {
            SetSeatBets(bets);
            UpdateBalance(balance, inplay);
        }

        public override void UpdateBetErrorResponse()
        {
            UpdateStatusMsg(BET_NOT_ACCEPTED);
        }

        #endregion
    }
}
