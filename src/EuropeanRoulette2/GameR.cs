/*
 * Runs a European roulette table on top of BaseGame, which drives it through these overrides.
 * Awake indexes every Button_RT child by GameObject name, and ShowStake uses that index to create,
 * relabel or destroy one stake marker per seat from the totals it is given. A round starts in
 * Spin, which stores the draw, clears the last result and starts the bonus slot in power spin
 * mode. SpinWheel then tweens the wheel, and the tween's completion calls WheelStopped to show the
 * number, colour, sounds, history, multiplier and win.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Aptitude;
using GameUtil;
using UnityEngine;
using UnityEngine.UI;

namespace EuropeanRoulette2
{
    // The roulette table: chips, number and group seats with their stake markers, the bet controls,
    // the wheel and ball, the power spin slot, the win dialog and the history. Every stake shown is
    // the total that the server's reply gives for the seat.
    public class GameR : BaseGame
    {
        // Pockets of the European wheel in order around it, from 0.
        static readonly int[] wheelOrder = { 0, 32, 15, 19, 4, 21, 2, 25, 17, 34, 6, 27, 13, 36, 11, 30, 8, 23, 10, 5, 24, 16, 33, 1, 20, 14, 31, 9, 22, 18, 29, 7, 28, 12, 35, 3, 26 };
        static readonly int[] reds = { 1, 3, 5, 7, 9, 12, 14, 16, 18, 19, 21, 23, 25, 27, 30, 32, 34, 36 };

        public BetChipController_RT betChipsController;
        public AudioManager_RT audioManager;

        [Space]
        public Text resultTxt;
        public Text powerSpinTxt;
        public Text[] historyTxts;

        [Space]
        public Transform wheel;
        public Ball_RT ball;
        /// <summary>
        /// ballTrack goes to both of the ball's first two parameters while it runs; ballPocket is
        /// the local y the ball is set to once the wheel stops.
        /// </summary>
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

        /// <summary>
        /// lastChanceSec is the countdown second at which FINAL_CHANCE plays, and only while
        /// betting is open.
        /// </summary>
        [Space]
        public int lastChanceSec = 5;

        /// <summary>
        /// Seat name to its button transform, filled once in Awake; a later button with the same
        /// name replaces an earlier one.
        /// </summary>
        Dictionary<string, Transform> seats = new Dictionary<string, Transform>();
        Dictionary<string, BetHightlight_RT> markers = new Dictionary<string, BetHightlight_RT>();

        // The draw being spun; shown when the wheel stops.
        int luckyNumber, winAmount;
        bool hasWin;
        List<SpinHistory> luckyNos;

        // Number and group seats (GroupButton_RT is a Button_RT).
        protected override void Awake()
        {
            base.Awake();
            // Passing true also collects seats on inactive objects, so hidden buttons can still
            // carry markers.
            foreach (Button_RT b in GetComponentsInChildren<Button_RT>(true))
                seats[b.name] = b.transform;
            ball.enabled = false;
        }

        void Start()
        {
            betChipsController.SelectChip(0);
            HideResult();
        }

        public override void PlayMusic(Music music)
        {
            audioManager.PlayMusic(music);
        }

        protected override int Chip { get { return betChipsController.curSelectedChip; } }
        protected override bool BetAsArray { get { return true; } }
        /// <summary>
        /// Every seat, number or group, has the same singleBetLimit.
        /// </summary>
        protected override int Limit(string seat) { return singleBetLimit; }

        #region Bets

        // Shows the seat's total stake on its marker (made on the first stake, removed at 0). The
        // value label pops up with the change.
        protected override void ShowStake(string seat, int before, int total)
        {
            // Negative when a stake is taken back: before 30 and total 10 give -20, while before
            // 10 and total 25 give +15.
            int change = total - before;
            // A total of zero or below removes the marker even for a name not in seats.
            if (total <= 0)
            {
                RemoveMarker(seat);
                return;
            }
            if (!seats.ContainsKey(seat)) return;
            BetHightlight_RT m;
            if (!markers.TryGetValue(seat, out m))
            {
                m = Instantiate(betHighlightPrefab, seats[seat]);
                m.name = "Bet";
                // seat is true only for number buttons, those without a GroupButton_RT.
                m.seat = seats[seat].GetComponent<GroupButton_RT>() == null;
                m.seatNo = seat;
                m.gameObject.SetActive(true);
                markers[seat] = m;
            }
            // Child 0 shows the seat's total, and the first child of child 1 shows the signed
            // change.
            m.transform.GetChild(0).GetComponentInChildren<Text>().text = total.ToString();
            m.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = (change > 0 ? "+" : "") + change;
            m.EnableChipHighlightValue();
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

        #endregion

        #region Round

        void SpinWheel()
        {
            audioManager.StartWheelSpin();
            ball.SetballParameters(ballTrack, ballTrack, ballSpeed);
            ball.enabled = true;
            // Three turns and on until the drawn pocket is at the top, under the ball's stop.
            float step = 360f / wheelOrder.Length;
            // The wheel holds 37 pockets, so step is about 9.73 degrees; for a draw of 32, at
            // index 1, target is about 350.27.
            float target = 360f - Array.IndexOf(wheelOrder, luckyNumber) * step;
            // The double modulo keeps the extra turn between 0 and 360 even when target is below
            // the current angle: at z 100 and target 50 it gives 310, not -50, so add is 1080 plus
            // 310.
            float add = 360f * 3 + ((target - wheel.localEulerAngles.z) % 360f + 360f) % 360f;
            // Cancels any tween still running on the wheel, so a new spin does not combine with
            // it.
            LeanTween.cancel(wheel.gameObject);
            LeanTween.rotateAroundLocal(wheel.gameObject, Vector3.forward, add, spinTime).setOnComplete(WheelStopped);
        }

        void WheelStopped()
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
                // The slot stops on the multiplier, capped at its last position: a value of 5 with
                // four positions stops at 3, though the text still reads 5X.
                bonusSlot.luckyNum = Mathf.Min(powerSpinValue, bonusSlot.pos.Length - 1);
                bonusSlot.stop = true;
                powerSpinTxt.text = powerSpinValue + "X";
            }
            if (hasWin)
            {
                // A win under a multiplier goes to the dialog with that multiplier; otherwise the
                // plain win panel shows the amount.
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
            ShowRoundBalance();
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
                // Slots past the end of history are blanked; only slots holding a whole number are
                // recoloured.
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

        protected override void ShowTable(List<SpinHistory> history, string lastDraw)
        {
            ShowHistory(history);
            int last;
            // A last draw that is not a whole number leaves the result text as it was.
            if (int.TryParse(lastDraw, out last))
                resultTxt.text = last + " " + ColourName(last);
        }

        public override void UpdateCurrentTimeResponse(int sec)
        {
            base.UpdateCurrentTimeResponse(sec);
            if (sec == lastChanceSec && bettingOpen)
                PlayMusic(Music.FINAL_CHANCE);
        }

        public override void UpdateStopBettingResponse()
        {
            base.UpdateStopBettingResponse();
            HideResult();
        }

        // The wheel turns and WheelStopped shows the result. The reset is not held for it: in short
        // rounds the wheel still turns when the reset comes.
        protected override IEnumerator Spin(string draw, bool hasWin, int win, TotalWinAmount winData, List<SpinHistory> luckyNos)
        {
            // draw must be a whole number; int.Parse throws otherwise, before any state is
            // changed.
            luckyNumber = int.Parse(draw);
            this.hasWin = hasWin;
            winAmount = win;
            this.luckyNos = luckyNos;
            resultTxt.text = string.Empty;
            HideResult();
            if (powerSpinMode)
            {
                // In power spin mode the bonus slot shows and turns during the wheel spin;
                // WheelStopped stops it when powerSpinValue is above 1.
                bonusSlot.EnablePanle(true);
                bonusSlot.Init();
                bonusSlot.spin = true;
            }
            SpinWheel();
            yield break;
        }

        #endregion
    }
}
