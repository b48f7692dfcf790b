/*
 * Drives the Triple Chance screen by overriding BaseGame's table, spin, reset and stake hooks.
 * Awake publishes the two group panels as statics, wires each tab header to its tab, and hooks
 * every digit wheel's OnSpinComplete to a shared counter. Spin starts each wheel on its digit of
 * the draw and the centre wheel on its clip, then waits until the counter reaches the wheel count.
 * After that it shows the result, the rings, the history and any win, and finally hands over to
 * ShowResult. Row and column stakes go through PlaceBets with the seats that LineSeats gives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Aptitude;
using GameUtil;
using UnityEngine;
using UnityEngine.UI;

namespace TC1
{
    // The Triple Chance screen: stakes on the seats 0-9, 00-99 and 000-999 (alone or a row/column at a
    // time) and the round that UIManager hands on.
    public class Game : BaseGame
    {
        // The group total panels: totalPlayInfoUI beside the 3-digit grid, totalPlayInfoRUI beside the 2-digit one.
        public static GameObject totalPlayInfoUI;
        /// <summary>
        /// These panels are static so code without a reference to this Game can reach them. Each
        /// Awake overwrites them, so if two Games are alive the last one to wake is the one they
        /// point to.
        /// </summary>
        public static GameObject totalPlayInfoRUI;

        public AudioManager_TC audioManager;
        public BetChipController_TC betChipsController;
        public tripleNumberPanelSwitch rightPanel;
        public GameObject totalPlayInfo;
        public GameObject totalPlayInfoR;
        public GameObject insuffBalanceBox;
        public GameObject insuffBalanceBoxR;
        public Text Result;
        /// <summary>
        /// This tab is switched to at Start and is the one tab StakesChanged leaves untouched.
        /// </summary>
        public int tripleBetTabIndex;

        [Header("Round")]
        // The digit wheels: hundreds, tens, units.
        public Wheel_TC[] wheels;
        public Wheel wheel;
        public Highlight highlight;
        public WinDialog winDialog;
        public ScoreCard_TC scoreCard;
        public string centerWheelClip = "InnerWheel";
        public string centerWheelIdleClip = "TripleChanceTimer";

        /// <summary>
        /// Counts OnSpinComplete events since Spin set it to 0; Spin's wait ends when it equals
        /// wheels.Length.
        /// </summary>
        int wheelsStopped;

        protected override void Awake()
        {
            base.Awake();
            totalPlayInfoUI = totalPlayInfo;
            totalPlayInfoRUI = totalPlayInfoR;
            for (int i = 0; i < rightPanel.tripleBetTabHeader.Length; i++)
            {
                // A copy is made per pass so each listener keeps its own index. The for loop's i
                // is a single variable, and capturing it would give every header the value it has
                // after the loop.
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

        public override void PlayMusic(Music music)
        {
            audioManager.PlayMusic(music);
        }

        protected override int Chip { get { return betChipsController.curSelectedChip; } }
        protected override Music StakeMusic { get { return Music.CHIPS; } }

        #region bets

        // A row or column button: the selected chip on each of its ten seats.
        public void SendBetArrayRequest(GroupBtnScript.Section section, bool row, int tab, string name, Action<Exception> onError)
        {
            // The name must parse as an integer, or Convert throws. The prefix is empty for the
            // DOUBLE section and the tab index otherwise, so tab 4, row 3 calls LineSeats(true, 3,
            // "4").
            PlaceBets(LineSeats(row, Convert.ToInt32(name), section == GroupBtnScript.Section.DOUBLE ? "" : tab.ToString()), onError);
        }

        protected override void StakesChanged()
        {
            GroupBtnScript.RefreshInfoUI();
            // Ten tabs are assumed. Each tab other than the current one shows BET if it holds a
            // stake and UNSELECTED if not.
            for (int i = 0; i < 10; i++)
                if (i != tripleBetTabIndex)
                    rightPanel.ChangeTabSprite(i, rightPanel.IsBetExists(i) ? tripleNumberPanelSwitch.TabState.BET : tripleNumberPanelSwitch.TabState.UNSELECTED);
        }

        #endregion

        #region round

        protected override void ShowTable(List<SpinHistory> history, string lastDraw)
        {
            ShowHistory(history);
            if (string.IsNullOrEmpty(lastDraw)) return;
            Result.text = lastDraw;
            // Wheel i gets character i of the draw: "472" sends "4", "7" and "2". A draw shorter
            // than the wheel count throws.
            for (int i = 0; i < wheels.Length; i++)
                wheels[i].StartRotationImmediate(lastDraw.Substring(i, 1));
        }

        // The digit wheels turn to the drawn digits; the centre wheel's clip ends in InnerWheel.OnXAnimComplete.
        protected override IEnumerator Spin(string draw, bool hasWin, int win, TotalWinAmount winData, List<SpinHistory> luckyNos)
        {
            spinning = true;
            // The counter is cleared before any wheel starts, so only stops from this spin count.
            wheelsStopped = 0;
            winDialog.DisableDia();
            highlight.StopHighlightAnim();
            highlight.Reset();
            wheel.CancelTweens();
            wheel.ShowPowerModeBeforeSpin(powerSpinValue, powerSpinMode);
            audioManager.StartWheelSpin();
            for (int i = 0; i < wheels.Length; i++)
                wheels[i].StartRotation(draw.Substring(i, 1));
            wheel.StartCenterWheelRotation(centerWheelClip);
            // Checked once per frame; the wait ends only when every wheel has reported.
            while (wheelsStopped < wheels.Length)
                yield return null;

            audioManager.StopWheelSpin();
            PlayMusic(Music.WHEEL_STOP);
            Result.text = draw;
            wheel.ScalePowerModeOnSpin(powerSpinValue, powerSpinMode);
            wheel.ShowPowerModeAfterSpin(powerSpinValue, powerSpinMode);
            ShowHighlight(draw);
            ShowHistory(luckyNos);
            if (hasWin)
            {
                winDialog.SetWinData(win.ToString(), winData.singleWin.ToString(), winData.doubleWin.ToString(), winData.tripleWin.ToString());
                winDialog.EnableDialog(true);
                wheel.ThrowCoins();
            }
            yield return ShowResult(draw, hasWin, win);
        }

        void OnWheelStopped(string digit)
        {
            wheelsStopped++;
        }

        // The rings show the winning triple, double and single.
        void ShowHighlight(string draw)
        {
            highlight.gameObject.SetActive(true);
            ShowRing(highlight.outerHighlight, draw);
            // For draw "472" the outer ring shows "472", the middle ring "72" and the inner ring
            // "2".
            ShowRing(highlight.midHighlight, draw.Substring(1));
            ShowRing(highlight.innerHighlight, draw.Substring(2));
            highlight.frame.SetActive(true);
            highlight.HighLightBG.SetActive(true);
            highlight.PlayHighlightAnim();
        }

        static void ShowRing(GameObject ring, string text)
        {
            ring.SetActive(true);
            // The ring's first child must carry a Text component.
            ring.transform.GetChild(0).GetComponent<Text>().text = text;
        }

        // Newest first, as the server lists them.
        void ShowHistory(List<SpinHistory> history)
        {
            // The keys are list positions, so key 0 holds the newest draw.
            Dictionary<int, SpinHistory> dict = new Dictionary<int, SpinHistory>();
            for (int i = 0; i < history.Count; i++)
                dict[i] = history[i];
            scoreCard.ShowSpinHistory(dict);
        }

        protected override void ResetTable()
        {
            highlight.StopHighlightAnim();
            highlight.Reset();
            wheel.ShowPowerModeOnReset(powerSpinValue, powerSpinMode);
            wheel.StopCenterWheelRotation(centerWheelIdleClip);
            rightPanel.Reset();
        }

        #endregion
    }
}
