/*
 * Pages through the player's game list on the REST server, one request per page. It sums the games
 * that are not cancelled and writes the four totals once the last page is in.
 */
using System;
using System.Collections;
using Aptitude;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    // The report tab: played, won, end (played - won) and commission of the player's games in the
    // range of its two calendars, summed over every page of the summary list.
    public class Report : MonoBehaviour
    {
        public CalendarController gameHistory0;
        public CalendarController gameHistory1;
        public Text playTxt, wonTxt, endTxt, commTxt;
        public GameObject loadingPanel;

        public void OnReportPressed()
        {
            // A calendar whose date is empty is Reset before its date goes into the query.
            if (gameHistory0.date == string.Empty) gameHistory0.Reset();
            if (gameHistory1.date == string.Empty) gameHistory1.Reset();
            gameObject.SetActive(true);
            loadingPanel.SetActive(true);
            StartCoroutine(LoadReport(gameHistory0.date, gameHistory1.date));
        }

        IEnumerator LoadReport(string from, string to)
        {
            // total starts at 1 so the first request always runs; each reply's totalCount then
            // replaces it.
            int play = 0, won = 0, offset = 0, total = 1;
            double comm = 0;
            while (offset < total)
            {
                WWW url = new WWW(SFSConnect.Instance.baseURL + "gameHistoryREST/playerGamesNew?username=" + GameController.Instance.userName + "&gametype=" + UIManager.Instance.gameTimerIndex + "&fromDate=" + from + "&toDate=" + to + "&time=" + from + "&offset=" + offset);
                while (!url.isDone) yield return null;
                JsonData N = JsonMapper.ToObject(url.text);
                total = (int)N["totalCount"];
                JsonData data = N["data"];
                // An empty page stops the loop even while offset is still below totalCount.
                if (data.Count == 0) break;
                for (int i = 0; i < data.Count; i++)
                {
                    if ((bool)data[i]["cancelled"]) continue;
                    play += (int)data[i]["playedChips"];
                    // winChips is read as a double and truncated toward zero, so 12.7 adds 12.
                    won += (int)(double)data[i]["winChips"];
                    comm += (double)data[i]["stokezPoints"];
                }
                // offset moves past the whole page, cancelled rows included, so the next request
                // starts after this page.
                offset += data.Count;
            }
            playTxt.text = play.ToString();
            wonTxt.text = won.ToString();
            // The end total may be negative: 300 played against 500 won shows -200.
            endTxt.text = (play - won).ToString();
            commTxt.text = comm.ToString();
            loadingPanel.SetActive(false);
        }
    }
}
