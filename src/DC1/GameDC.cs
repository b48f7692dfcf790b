using System;
using System.Collections;
using System.Collections.Generic;
using Aptitude;
using GameUtil;
using TC1;
using UnityEngine;
using UnityEngine.UI;

namespace DC1
{
    // The Double Chance screen: bets on the seats 00-99 (one by one, by row or column) and the round
    // that UIManager hands on.
    public class GameDC : BaseGame
    {
        public static GameObject totalPlayInfoUI;
        public static GameObject totalPlayInfoRUI;

        public AudioManager_TC audioManager;
        public GameObject insuffBalanceBox;
        public GameObject insuffBalanceBoxR;
        public Text Result;

        [Header("Round")]
        public WheelDC wheel;
        public HighlightDC highlight;
        public WinDialog winDialog;
        public ScoreCardDC scoreCard;
        public string idleClip = "DoubleChance";
        public string spinClip = "DoubleChanceSpin";
        public float spinSeconds = 3f;

        // The popups of the group buttons (each with a "WinTxt" child); set on the statics in Awake.
        public GameObject totalPlayInfoPanel;
        public GameObject totalPlayInfoPanelR;

        // The board's seats "00"-"99" in order.
        public ButtonDC[] seatButtons;

        protected override void Awake()
        {
            base.Awake();
            totalPlayInfoUI = totalPlayInfoPanel;
            totalPlayInfoRUI = totalPlayInfoPanelR;
        }

        public override void PlayMusic(Music music)
        {
            audioManager.PlayMusic(music);
        }

        // The message shows on the lobby's status line too.
        public override void UpdateStatusMsg(string msg)
        {
            base.UpdateStatusMsg(msg);
            UIManager.Instance.UpdateStatusMsg(msg);
        }

        #region bets

        // A row (seats n0-n9) or column (seats 0n-9n) of section 2, each seat staked with the selected chip.
        public void SendBetArrayRequest(int section, bool row, int tab, string name, Action<Exception> onError)
        {
            PlaceBets(LineSeats(row, Convert.ToInt32(name), ""), onError);
        }

        protected override void StakesChanged()
        {
            GroupBtnDC.RefreshInfoUI();
        }

        #endregion

        #region round

        protected override void ShowTable(List<SpinHistory> history, string lastDraw)
        {
            ShowHistory(history);
            Result.text = lastDraw;
            wheel.ShowPowerModeAfterSpin(powerSpinValue, powerSpinMode);
        }

        // The centre turns; its clip ends in InnerWheelDC.OnXAnimComplete, which shows the power spin badge.
        protected override IEnumerator Spin(string draw, bool hasWin, int win, TotalWinAmount winData, List<SpinHistory> luckyNos)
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
            Result.text = draw;
            wheel.ScalePowerModeOnSpin(powerSpinValue, powerSpinMode);
            Highlight(draw);
            ShowHistory(luckyNos);
            if (hasWin)
            {
                winDialog.SetWinData(win.ToString(), winData.singleWin.ToString(), winData.doubleWin.ToString(), winData.tripleWin.ToString());
                winDialog.EnableDialog(true);
                wheel.ThrowCoins();
            }
            yield return ShowResult(draw, hasWin, win);
        }

        // Outer ring: the draw; middle: its first digit; inner: its last digit.
        void Highlight(string draw)
        {
            highlight.gameObject.SetActive(true);
            Ring(highlight.outerHighlight, draw);
            Ring(highlight.midHighlight, draw.Substring(0, 1));
            Ring(highlight.innerHighlight, draw.Substring(draw.Length - 1));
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

        protected override void ResetTable()
        {
            highlight.Reset();
            wheel.ShowPowerModeOnReset(powerSpinValue, powerSpinMode);
        }

        #endregion
    }
}
