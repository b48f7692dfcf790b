/*
 * Fills and clears a draw history panel. Each history slot has three Text children, with a draw
 * time Text at the same index.
 */
using Aptitude;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TC1
{
    public class ScoreCard_TC : MonoBehaviour
    {
        public GameObject drawTimePanel;
        public Text[] drawTimeTxt;
        public Transform[] gamehistoryObjs;


        public void Reset()
        {
            foreach (Text time in drawTimeTxt)
            {
                time.text = string.Empty;
            }

            foreach (Transform t in gamehistoryObjs)
            {
                t.GetChild(0).GetComponent<Text>().text = string.Empty;
                t.GetChild(1).GetComponent<Text>().text = string.Empty;
                t.GetChild(2).GetComponent<Text>().text = string.Empty;
            }

        }

        /// <summary>
        /// Fills slot i from key i for each i below the dictionary's count, so the keys must run 0,
        /// 1, 2 without gaps. For luckyNo "123" the slot shows "123", "23" and "3", so luckyNo
        /// needs at least three characters. drawTimeTxt needs as many entries as gamehistoryObjs
        /// has slots to fill.
        /// </summary>
        internal void ShowSpinHistory(Dictionary<int, GameUtil.SpinHistory> spinHistoryDict)
        {
            for (int i = 0; i < gamehistoryObjs.Length; i++)
            {
                if (spinHistoryDict.Count > i)
                {
                    gamehistoryObjs[i].GetChild(0).GetComponent<Text>().text = spinHistoryDict[i].luckyNo;
                    gamehistoryObjs[i].GetChild(1).GetComponent<Text>().text = spinHistoryDict[i].luckyNo.Substring(1, 2);
                    gamehistoryObjs[i].GetChild(2).GetComponent<Text>().text = spinHistoryDict[i].luckyNo.Substring(2, 1);

                    drawTimeTxt[i].text = spinHistoryDict[i].drawTime;
                }
            }
        }
    }
}
