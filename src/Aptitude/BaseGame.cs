using System;
using System.Collections;
using System.Collections.Generic;
using GameUtil;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Aptitude
{
    // The part of a game screen that UIManager hands the server's replies on to, and what the game
    // screens share: the texts a player reads, the countdown, the selected chip, the bet requests and
    // their replies, the seat stakes, the open or closed table and the reset after the result.
    public abstract class BaseGame : MonoBehaviour
    {
        public const string PLACE_BETS = "PLACE YOUR BETS";
        public const string NO_MORE_BETS = "NO MORE BETS";
        public const string BET_REFUSED = "BET NOT ACCEPTED";

        [Header("Texts")]
        public Text balanceTxt;
        public Text inPlayTxt;
        public Text timerTxt;
        public Text messageTxt;
        // The info dialog's RULES image of this game.
        public Sprite rulesSprite;

        [Header("Chips")]
        // A plain chip rack; a game with a chip controller of its own overrides Chip.
        public Button[] chipButtons = new Button[0];
        public int[] chipValues;
        public int selectedChip;
        public Text chipTxt;

        public Dictionary<string, int> seatBetDict = new Dictionary<string, int>();
        public bool powerSpinMode;
        public int powerSpinValue = 1;
        public float resultSeconds = 2f;
        public int randomBetCount = 1;

        protected int singleBetLimit, doubleBetLimit, tripleBetLimit;
        protected int inPlay;
        protected int countDown;
        protected bool bettingOpen;
        // While the result is spun and shown; a reset that comes meanwhile waits for it.
        protected bool spinning;
        ResetData pendingReset;
        // A stop_betting came while the reset was held: the held reset leaves the table closed.
        bool stoppedWhileHeld;
        Dictionary<string, SeatButton> seats;
        // Requests waiting for their reply, in order: the seat and chip of a `bet`, else null.
        Queue<KeyValuePair<string, int>> pending = new Queue<KeyValuePair<string, int>>();

        public abstract void PlayMusic(Music music);

        protected virtual void Awake()
        {
            for (int i = 0; i < chipButtons.Length; i++)
            {
                int index = i;
                chipButtons[i].onClick.AddListener(() => SelectChip(index));
            }
            if (chipTxt != null) chipTxt.text = selectedChip.ToString();
        }

        public void SelectChip(int index)
        {
            PlayMusic(Music.CHIPS);
            selectedChip = chipValues[index];
            for (int i = 0; i < chipButtons.Length; i++)
                chipButtons[i].transform.localScale = i == index ? new Vector3(1.2f, 1.2f, 1.2f) : Vector3.one;
            chipTxt.text = selectedChip.ToString();
        }

        protected virtual int Chip { get { return selectedChip; } }
        // The sound of a seat's stake.
        protected virtual Music StakeMusic { get { return Music.BUTTON; } }
        // A seat's stake goes as a one-seat `betarr` instead of a `bet`.
        protected virtual bool BetAsArray { get { return false; } }

        protected virtual int Limit(string seat)
        {
            return seat.Length == 1 ? singleBetLimit : seat.Length == 2 ? doubleBetLimit : tripleBetLimit;
        }

        #region texts

        public virtual void UpdateStatusMsg(string msg)
        {
            messageTxt.text = msg;
        }

        public void ShowBetError(Exception e)
        {
            UpdateStatusMsg(e is NotEnoughCoinsException ? Constants.NOT_ENOUGH_POINTS : Constants.MAX_LIMIT_REACHED);
        }

        protected void ShowAmounts(int balance, int inplay)
        {
            inPlay = inplay;
            balanceTxt.text = balance.ToString();
            inPlayTxt.text = inplay.ToString();
        }

        protected void ShowTimer(int sec)
        {
            countDown = sec;
            timerTxt.text = sec.ToString();
        }

        #endregion

        #region bets

        // A seat's click: one stake of the selected chip (roulette's outside bets name their group).
        public void PlaceBet(string seat, string group = null)
        {
            int chip = Chip;
            if (!CanStake(new List<string> { seat }, chip, null)) return;
            PlayMusic(StakeMusic);
            ISFSObject s = SeatObject(seat, chip);
            if (!BetAsArray)
            {
                Send("bet", s, seat, chip);
                return;
            }
            if (!string.IsNullOrEmpty(group)) s.PutText("groupId", group);
            ISFSArray arr = new SFSArray();
            arr.AddSFSObject(s);
            SFSObject d = new SFSObject();
            d.PutSFSArray("seats", arr);
            Send("betarr", d);
        }

        // A row or column button: the selected chip on each of its seats.
        protected void PlaceBets(List<string> group, Action<Exception> onError)
        {
            int chip = Chip;
            if (!CanStake(group, chip, onError)) return;
            ISFSArray bets = new SFSArray();
            foreach (string seat in group)
                bets.AddSFSObject(SeatObject(seat, chip));
            SFSObject d = new SFSObject();
            d.PutSFSArray("seats", bets);
            Send("betarr", d);
        }

        // A seat's right click: the server takes off its last stake.
        public void UndoSeat(string seat)
        {
            if (!CanBet() || Stake(seat) == 0) return;
            PlayMusic(Music.UNDO);
            SFSObject d = new SFSObject();
            d.PutText("seat", seat);
            Send("clrsb", d);
        }

        // A group button's right click: {seat, bet = its last stake} for each staked seat of the group.
        public void SendUndoGroupBetRequest(ISFSArray bets)
        {
            if (!CanBet() || bets.Count == 0) return;
            SFSObject d = new SFSObject();
            d.PutSFSArray("seats", bets);
            Send("clrmb", d);
        }

        public void ClearBets()
        {
            if (!CanBet() || inPlay == 0) return;
            PlayMusic(Music.BUTTON);
            Send("clear", new SFSObject());
        }

        public void DoubleBets()
        {
            if (!CanBet() || inPlay == 0) return;
            if (inPlay > GameController.Instance.playerBalance)
            {
                ShowBetError(new NotEnoughCoinsException());
                return;
            }
            foreach (KeyValuePair<string, int> s in seatBetDict)
            {
                if (s.Value * 2 > Limit(s.Key))
                {
                    ShowBetError(new MaxLimitReachedException());
                    return;
                }
            }
            PlayMusic(Music.BUTTON);
            Send("double", new SFSObject());
        }

        public void Rebet()
        {
            if (!CanBet()) return;
            PlayMusic(Music.BUTTON);
            Send("reBet", new SFSObject());
        }

        // randomBetCount stakes of the selected chip on seats that the server picks.
        public void RandomBet()
        {
            if (!CanBet()) return;
            int chip = Chip;
            if (chip * randomBetCount > GameController.Instance.playerBalance)
            {
                ShowBetError(new NotEnoughCoinsException());
                return;
            }
            PlayMusic(Music.BUTTON);
            SFSObject d = new SFSObject();
            d.PutInt("count", randomBetCount);
            d.PutInt("bet", chip);
            Send("randomBet", d);
        }

        protected bool CanBet()
        {
            if (!bettingOpen) UpdateStatusMsg(NO_MORE_BETS);
            return bettingOpen;
        }

        // Open table, then the balance, then the limit of each seat; a refusal is shown (and handed to onError).
        bool CanStake(List<string> group, int chip, Action<Exception> onError)
        {
            if (!CanBet()) return false;
            Exception e = null;
            if (chip * group.Count > GameController.Instance.playerBalance)
                e = new NotEnoughCoinsException();
            else if (group.Exists(seat => Stake(seat) + chip > Limit(seat)))
                e = new MaxLimitReachedException();
            if (e == null) return true;
            if (onError != null) onError(e);
            ShowBetError(e);
            return false;
        }

        // The ten seats of a row (n0-n9) or a column (0n-9n), after the prefix (a triple tab's hundreds).
        protected static List<string> LineSeats(bool row, int n, string prefix)
        {
            List<string> line = new List<string>();
            for (int i = 0; i < 10; i++)
                line.Add(prefix + (row ? n * 10 + i : i * 10 + n).ToString("D2"));
            return line;
        }

        static ISFSObject SeatObject(string seat, int bet)
        {
            SFSObject o = new SFSObject();
            o.PutText("seat", seat);
            o.PutInt("bet", bet);
            return o;
        }

        void Send(string cmd, ISFSObject data, string seat = null, int chip = 0)
        {
            pending.Enqueue(new KeyValuePair<string, int>(seat, chip));
            SFSConnect.Instance.SendExtensionRequest(cmd, data);
        }

        // Each bet command gets one reply (or bet_error), in order.
        KeyValuePair<string, int> Replied()
        {
            return pending.Count > 0 ? pending.Dequeue() : new KeyValuePair<string, int>();
        }

        #endregion

        #region stakes

        protected int Stake(string seat)
        {
            return seatBetDict.ContainsKey(seat) ? seatBetDict[seat] : 0;
        }

        protected void SetStake(string seat, int total)
        {
            int before = Stake(seat);
            if (total > 0) seatBetDict[seat] = total;
            else seatBetDict.Remove(seat);
            ShowStake(seat, before, total);
        }

        // Seat arrays come as {seat, bet = the seat's stake now}.
        protected void SetStakes(ISFSArray bets)
        {
            foreach (ISFSObject s in bets)
                SetStake(s.GetText("seat"), s.GetInt("bet"));
            StakesChanged();
        }

        protected virtual void ClearStakes()
        {
            foreach (string seat in new List<string>(seatBetDict.Keys))
                SetStake(seat, 0);
            StakesChanged();
        }

        // The seat's stake on the table; by default its SeatButton (named as the seat).
        protected virtual void ShowStake(string seat, int before, int total)
        {
            if (seats == null || !seats.ContainsKey(seat))
            {
                seats = new Dictionary<string, SeatButton>();
                foreach (SeatButton b in GetComponentsInChildren<SeatButton>(true))
                    seats[b.gameObject.name] = b;
            }
            if (seats.ContainsKey(seat)) seats[seat].SetStake(total);
        }

        // After the stakes changed: group totals, tabs.
        protected virtual void StakesChanged() { }

        #endregion

        #region replies

        public virtual void UpdateBetResponse(int balance, int inplay)
        {
            KeyValuePair<string, int> bet = Replied();
            if (bet.Key != null)
            {
                SetStake(bet.Key, Stake(bet.Key) + bet.Value);
                StakesChanged();
            }
            ShowAmounts(balance, inplay);
        }

        public virtual void UpdateBetArrResponse(ISFSArray bets, int inplay, int balance) { Replied(); SetStakes(bets); ShowAmounts(balance, inplay); }
        public virtual void UpdateClrMbResponse(ISFSArray bets, int balance, int inplay) { Replied(); SetStakes(bets); ShowAmounts(balance, inplay); }
        public virtual void UpdateDoubleResponse(int balance, int inplay, ISFSArray seats) { Replied(); SetStakes(seats); ShowAmounts(balance, inplay); }
        public virtual void UpdateRebetResponse(ISFSArray seats, int balance, int inplay) { Replied(); SetStakes(seats); ShowAmounts(balance, inplay); }
        public virtual void UpdateRandomBetResponse(ISFSArray bets, int balance, int inplay) { Replied(); SetStakes(bets); ShowAmounts(balance, inplay); }

        public virtual void UpdateClrSbResponse(int balance, string seatNo, int seatBet, int inplay)
        {
            Replied();
            SetStake(seatNo, seatBet);
            StakesChanged();
            ShowAmounts(balance, inplay);
        }

        public virtual void UpdateClearResponse(int balance, int inplay)
        {
            Replied();
            ClearStakes();
            ShowAmounts(balance, inplay);
        }

        public virtual void UpdateBetErrorResponse()
        {
            Replied();
            UpdateStatusMsg(BET_REFUSED);
        }

        public virtual void UpdateBettingResponse(ISFSObject dt, int balance, int inplay) { }
        public virtual void UpdateBetNotSavedResponse(int balance) { }

        // Every game: the saved ticket goes into the history and, with printing on, to the printer.
        public virtual void UpdateBetSavedResponse(GameHistory g, int balance, string ticketID, string nextSpinHis)
        {
            GameController.Instance.gameHistory.Add(g);
            if (UIManager.Instance.printTicket) UIManager.Instance.printJob.CreateData(g, PrinterComponents.PrintType.NEW);
        }

        #endregion

        #region round

        public virtual void UpdateInitResponse(string playerName, int playerBalance, int totalBetAmount, string spinNumber, int countDown, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted, PreviousSpinDetails pb, string spinID, string nextSpin, bool autoClaimStatus, int gameTime, string cardData)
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
            ShowTimer(countDown);
            bettingOpen = !gameStarted;
            UpdateStatusMsg(gameStarted ? NO_MORE_BETS : PLACE_BETS);
            ShowTable(spinHistory, cardData);
        }

        // The game's own parts on joining: the draws so far (newest first) and the last one.
        protected abstract void ShowTable(List<SpinHistory> history, string lastDraw);

        public virtual void UpdateCurrentTimeResponse(int sec)
        {
            if (pendingReset != null) pendingReset.countDown = sec;
            ShowTimer(sec);
        }

        // The ping's lag (s) is added to the countdown shown (add), or comes off it.
        public virtual void UpdateGameTimer(int lag, bool add)
        {
            ShowTimer(Mathf.Max(0, add ? countDown + lag : countDown - lag));
        }

        public virtual void UpdateStopBettingResponse()
        {
            bettingOpen = false;
            if (pendingReset != null) stoppedWhileHeld = true;
            UpdateStatusMsg(NO_MORE_BETS);
            PlayMusic(Music.NO_MORE_BET);
        }

        // The table closes; the game spins to the draw.
        public virtual void UpdateLuckyResponse(string tc, bool hasWin, int totalAmount, int win, TotalWinAmount winData, List<SpinHistory> luckyNos, int playerBalance, string luckyGameID, bool powerSpinMode, int powerSpinValue)
        {
            bettingOpen = false;
            this.powerSpinMode = powerSpinMode;
            this.powerSpinValue = powerSpinValue;
            StartCoroutine(Spin(tc, hasWin, win, winData, luckyNos));
        }

        // The game's own spin to the draw, ending in ShowResult (or a result of its own).
        protected abstract IEnumerator Spin(string draw, bool hasWin, int win, TotalWinAmount winData, List<SpinHistory> luckyNos);

        // After the spin: the balance as it stands now (a claim during the spin is kept), here and in the lobby header.
        protected void ShowRoundBalance()
        {
            UIManager.Instance.UpdateBalance(GameController.Instance.playerBalance);
        }

        // The result (the win or the draw) stays resultSeconds; then a reset that came meanwhile is applied.
        protected IEnumerator ShowResult(string draw, bool hasWin, int win)
        {
            ShowRoundBalance();
            if (hasWin) PlayMusic(Music.WIN);
            UpdateStatusMsg(hasWin ? "YOU WIN " + win : "RESULT " + draw);
            yield return new WaitForSeconds(resultSeconds);

            spinning = false;
            if (pendingReset != null)
            {
                ApplyReset(pendingReset);
                pendingReset = null;
            }
        }

        public virtual void UpdateResetResponse(ResetData data, string spinID)
        {
            if (spinning) pendingReset = data;
            else ApplyReset(data);
        }

        void ApplyReset(ResetData data)
        {
            ClearStakes();
            pending.Clear();
            ShowAmounts(GameController.Instance.playerBalance, 0);
            ShowTimer(data.countDown);
            ResetTable();
            bettingOpen = !stoppedWhileHeld;
            stoppedWhileHeld = false;
            UpdateStatusMsg(bettingOpen ? PLACE_BETS : NO_MORE_BETS);
            if (bettingOpen) PlayMusic(Music.PLACE_BETS);
        }

        // The game's own parts back to the betting state.
        protected virtual void ResetTable() { }

        #endregion
    }
}
