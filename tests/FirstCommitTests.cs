/*
 * Builds single components (NumberUpdate, HistoryItem) on new GameObjects without a server or
 * login, fills their fields, and checks the texts they produce. Build calls Play.Fresh and then
 * runs the setup inside Host.Build, so the component and its children exist before the host steps
 * it.
 */
using System.Collections.Generic;
using System.Linq;
using GameUtil;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // The first commit's parts on the engine stand-in, without a server.
    public class FirstCommitTests
    {
        static T Build<T>(System.Action<T> setUp) where T : Component
        {
            Play.Fresh();
            T part = null;
            Host.Build(() =>
            {
                part = new GameObject(typeof(T).Name).AddComponent<T>();
                setUp(part);
            });
            return part;
        }

        /// <summary>
        /// Creates count Text children under parent, named T0, T1 and so on, in that order.
        /// </summary>
        static List<Text> Texts(GameObject parent, int count)
        {
            return Enumerable.Range(0, count).Select(i => Player.Ui.Text(parent, "T" + i)).ToList();
        }

        [Fact]
        public void NumberUpdateNamesAndLabelsTheCells()
        {
            var grid = Build<NumberUpdate>(n =>
            {
                n.StartNumber = 8;
                n.attachNumber = "0";
                n.attachNumber2 = "";
                for (int i = 0; i < 4; i++)
                    Player.Ui.Text(Player.Ui.Child(n.gameObject, "Cell"), "Label");
            });
            // One step of 1/30 s lets the component run and name its four cells.
            Host.Step(1 / 30f);
            var cells = grid.transform.Cast<Transform>().ToList();
            // StartNumber 8 with attachNumber "0" gives 08 and 09, while 10 and 11 show without
            // the prefix.
            Assert.Equal(new[] { "08", "09", "10", "11" }, cells.Select(c => c.name));
            Assert.Equal(new[] { "08", "09", "10", "11" }, cells.Select(c => c.GetComponentInChildren<Text>().text));
        }

        [Fact]
        public void HistoryRowShowsAGame()
        {
            var item = Build<HistoryItem>(h =>
            {
                var t = Texts(h.gameObject, 8);
                h.sNoTxt = t[0]; h.gameIDTxt = t[1]; h.startCTxt = t[2]; h.playTxt = t[3];
                h.winTxt = t[4]; h.endCTxt = t[5]; h.endPTxt = t[6]; h.resultTxt = t[7];
            });
            var g = new GameHistory(500, 200, "12TC34", 1, "483", new List<Bets>(), new List<Bets>(), new List<Bets>(), new List<GroupBets>(), 1000, 700);
            // Index 2 shows as serial number 3.
            item.UpdateHistory(2, g);
            // The last-but-one value, 300, is play 500 minus win 200, which is also start 1000
            // minus end 700.
            Assert.Equal(new[] { "3", "12TC34", "1000", "500", "200", "700", "300", "483" },
                new[] { item.sNoTxt, item.gameIDTxt, item.startCTxt, item.playTxt, item.winTxt, item.endCTxt, item.endPTxt, item.resultTxt }.Select(t => t.text));
        }
    }
}
