using System.Collections;
using System.Collections.Generic;
using Aptitude;
using GameUtil;
using TC1;
using UnityEngine;
using UnityEngine.UI;

namespace STW1
{
    // The Spin the Wheel screen: bets on the numbers 0-9 and the round that UIManager hands on.
    public class GameSpinPrint : BaseGame
    {
        public AudioManager_TC audioManager;
        public Text Result;

        [Header("Round")]
        public SpinWheelnew spinWheel;
        public WheelSTW wheel;
        public HighlightSTW highlight;
        public WindialogSTW winDialog;
        public ScoreCardSTW scoreCard;
        public string centerWheelClip = "InnerWheel";

        [Header("Bets")]
        // Seat i is the number i.
        public Button[] seatButtons;
        public Text[] seatBetTxts;

        // The seats in the order they were staked (a seat again for each stake): Undo takes the last.
        List<string> betOrder = new List<string>();
        // Seats taken off betOrder when their undo was sent: the reply's fall does not take them off again.
        List<string> undone = new List<string>();

        protected override void Awake()
        {
            base.Awake();
            for (int i = 0; i < seatButtons.Length; i++)
            {
                string seat = i.ToString();
                seatButtons[i].onClick.AddListener(() => PlaceBet(seat));
            }
        }

        public override void PlayMusic(Music music)
        {
            audioManager.PlayMusic(music);
        }

        protected override bool BetAsArray { get { return true; } }

        #region bets

        // Takes the last stake off the seat that was bet last; the seat leaves betOrder at once, so a
        // second Undo before the reply names the seat staked before it.
        public void Undo()
        {
            if (betOrder.Count == 0 || !CanBet()) return;
            string seat = betOrder[betOrder.Count - 1];
            betOrder.RemoveAt(betOrder.Count - 1);
            undone.Add(seat);
            UndoSeat(seat);
        }

        protected override void ShowStake(string seat, int before, int total)
        {
            if (total > before) betOrder.Add(seat);
            else if (total < before && !undone.Remove(seat) && betOrder.LastIndexOf(seat) >= 0) betOrder.RemoveAt(betOrder.LastIndexOf(seat));
            seatBetTxts[int.Parse(seat)].text = total > 0 ? total.ToString() : string.Empty;
        }

        protected override void ClearStakes()
        {
            base.ClearStakes();
            betOrder.Clear();
            undone.Clear();
        }

        #endregion

        #region round

        protected override void ShowTable(List<SpinHistory> history, string lastDraw)
        {
            ShowHistory(history);
            if (!string.IsNullOrEmpty(lastDraw))
            {
                Result.text = lastDraw;
                spinWheel.temp = int.Parse(lastDraw);
                spinWheel.startRotationImmediate(lastDraw, 0);
            }
            wheel.ShowPowerModeAfterSpin(powerSpinValue, powerSpinMode);
        }

        // The wheel turns to the drawn number; the centre's clip ends in InnerWheelSTW.OnXAnimComplete.
        protected override IEnumerator Spin(string draw, bool hasWin, int win, TotalWinAmount winData, List<SpinHistory> luckyNos)
        {
            spinning = true;
            winDialog.DisableDia();
            highlight.StopHighlightAnim();
            highlight.Reset();
            audioManager.PlayMusic(Music.WHEEL_SPIN);
            spinWheel.temp = int.Parse(draw);
            spinWheel.startRotation(draw, 0);
            wheel.StartCenterWheelRotation(centerWheelClip);
            yield return new WaitForSeconds(spinWheel.swNum * spinWheel.randomTime);

            audioManager.PlayMusic(Music.WHEEL_STOP);
            Result.text = draw;
            wheel.ScalePowerModeOnSpin(powerSpinValue, powerSpinMode);
            highlight.HighLightBG.SetActive(true);
            highlight.PlayHighlightAnim();
            ShowHistory(luckyNos);
            scoreCard.ShowScoreCardAnim();
            if (hasWin)
            {
                winDialog.SetWinData(win.ToString(), powerSpinValue);
                winDialog.EnableDialog(true);
                wheel.ThrowCoins();
            }
            yield return ShowResult(draw, hasWin, win);
        }

        // Newest first, as the server lists them.
        void ShowHistory(List<SpinHistory> history)
        {
            scoreCard.ClearHistory();
            for (int i = 0; i < history.Count && i < scoreCard.gamePlayHis.Length; i++)
                scoreCard.UpdateGamePlayHistory(i, history[i].luckyNo, history[i].bonus, history[i].drawTime);
        }

        protected override void ResetTable()
        {
            highlight.StopHighlightAnim();
            highlight.Reset();
            wheel.ShowPowerModeOnReset(powerSpinValue, powerSpinMode);
        }

        #endregion
    }
}
