/*
 * Handles a row or column group button on a two-digit or three-digit betting board. btnClick sends
 * a group bet through the parent Game. If the bet fails, OnError places a message box and hides
 * the info panel. A right click collects one undo entry per bet seat in the button's group of ten
 * and sends them as one request. Hovering shows the sum of the group's seatBetDict values in a
 * shared info panel. It also stores the button in a static field, so the static RefreshInfoUI can
 * recount that group later.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Sfs2X.Entities.Data;
using System.Linq;
using Aptitude;
using UnityEngine.EventSystems;

namespace TC1
{
    public class GroupBtnScript : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
    {
        /// <summary>
        /// Searched for on every access, starting at this object and going up its parents, so the
        /// button must sit under a Game.
        /// </summary>
        private Game gameS { get { return GetComponentInParent<Game>(); } }

        /// <summary>
        /// True for a row button, whose name is the tens digit of its seats; false for a column
        /// button, whose name is the units digit.
        /// </summary>
        public bool row;
        public GameObject[] groupBtn;
        public Text BalanceChip;
        public Section section;
        public GameObject AlertBox;
        public Text AlertMsgTxt;
        public bool DoubleNo;
        /// <summary>
        /// Hundreds digit for TRIPLE seats: tab 3 covers seats 300 to 399.
        /// </summary>
        public int tab;

        public enum Section { DOUBLE, TRIPLE };
        static int index = 0;

        /// <summary>
        /// The last button hovered while betPriceMap had an entry for its section; shared by all
        /// instances.
        /// </summary>
        static GroupBtnScript groupBetBtn;

        void Start()
        {
            index++;
        }

        public void btnClick()
        {
            gameS.PlayMusic(GameUtil.Music.BUTTON);
            gameS.SendBetArrayRequest(section, row, tab, gameObject.name, OnError);
        }

        /// <summary>
        /// Only the two known exception types get a message and a status update; any other
        /// exception still shows the box, but with empty text.
        /// </summary>
        public void OnError(Exception e)
        {
            string message = string.Empty;
            if (e is GameUtil.NotEnoughCoinsException)
            {
                message = "INSUFFICIENT BALANCE";
            }
            else if (e is GameUtil.MaxLimitReachedException)
            {
                message = "LIMIT EXCEEDED";
            }

            GameObject infoPan = Game.totalPlayInfoRUI;
            GameObject insuffBox = gameS.insuffBalanceBox;
            // A DOUBLE button uses insuffBalanceBox and totalPlayInfoRUI with the box up and to
            // the right. A TRIPLE button uses insuffBalanceBoxR and totalPlayInfoUI with the box
            // mirrored to the left.
            Vector3 offset = new Vector3(0.5f, 0.5f, 0);
            if (section == Section.TRIPLE)
            {
                offset = new Vector3(-0.5f, 0.5f, 0);
                insuffBox = gameS.insuffBalanceBoxR;
                infoPan = Game.totalPlayInfoUI;
            }
            insuffBox.transform.position = transform.position + offset;
            insuffBox.SetActive(true);
            insuffBox.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = message;
            infoPan.SetActive(false);
            if (e is GameUtil.NotEnoughCoinsException)
                gameS.UpdateStatusMsg(Constants_TC.NOT_ENOUGH_POINTS);

            if (e is GameUtil.MaxLimitReachedException)
                gameS.UpdateStatusMsg(Constants_TC.MAX_LIMIT_REACHED);
        }

        /// <summary>
        /// Does nothing until some button has been hovered, or while the panel for that button's
        /// section is missing or hidden.
        /// </summary>
        public static void RefreshInfoUI()
        {
            if (groupBetBtn == null) return;

            GameObject infoPan = Game.totalPlayInfoRUI;

            if (groupBetBtn.section == Section.TRIPLE)
            {
                infoPan = Game.totalPlayInfoUI;
            }

            if (infoPan != null && infoPan.activeSelf)
            {
                int amount = groupBetBtn.GetTotalWinAmt();
                int bgIndex = groupBetBtn.section == Section.DOUBLE ? 2 : 3;
                if (Aptitude.GameController.Instance.betPriceMap.ContainsKey(bgIndex))
                {
                }
                infoPan.transform.Find("WinTxt").GetComponent<Text>().text = amount.ToString();
            }
        }

        /// <summary>
        /// Only a right click does anything; left and middle clicks return at once.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                return;
            }

            if (eventData.button == PointerEventData.InputButton.Middle)
            {
                return;
            }

            if (eventData.button == PointerEventData.InputButton.Right)
            {
                gameS.PlayMusic(GameUtil.Music.UNDO);
                ISFSArray undoBets = new SFSArray();
                string beatNo = null;
                tripleNumberPanelSwitch pSwitch = gameS.rightPanel;
                // Walks the same ten seats as GetTotalWinAmt and only takes the ones that have an
                // entry in seatBetDict.
                for (int i = 0; i < 10; i++)
                {
                    if (row)
                    {
                        switch (section)
                        {
                            case Section.DOUBLE:
                                beatNo = (i + Convert.ToInt32(gameObject.name) * 10).ToString("D2");
                                break;

                            case Section.TRIPLE:
                                int startIndex = tab == 0 ? 0 : tab * 100;
                                beatNo = (startIndex + (i + Convert.ToInt32(gameObject.name) * 10)).ToString("D3");
                                break;
                        }
                    }
                    else
                    {
                        switch (section)
                        {
                            case Section.DOUBLE:
                                beatNo = (i * 10 + Convert.ToInt32(gameObject.name)).ToString("D2");
                                break;

                            case Section.TRIPLE:
                                int startIndex = tab == 0 ? 0 : tab * 100;
                                beatNo = (startIndex + (i * 10 + Convert.ToInt32(gameObject.name))).ToString("D3");
                                break;
                        }
                    }

                    if (gameS.seatBetDict.ContainsKey(beatNo))
                    {
                        ButtonTC btc = null;
                        // GameObject.Find returns null when no active object has that name, so an
                        // inactive seat is left to the tab-panel lookup below.
                        GameObject seatObj = GameObject.Find(beatNo);
                        if (seatObj != null && seatObj.GetComponent<ButtonTC>())
                        {
                            btc = seatObj.GetComponent<ButtonTC>();
                        }

                        // For a three-digit seat this replaces the Find result. Seat "305", for
                        // example, is read from tab panel 3 at InnerFrame/305, so that path must
                        // exist.
                        if (beatNo.Length == 3)
                        {
                            int tabIndex = Convert.ToInt32(beatNo.Substring(0, 1));
                            GameObject tabPanel = pSwitch.GetTabById(tabIndex);
                            btc = tabPanel.transform.Find("InnerFrame/" + beatNo).GetComponent<ButtonTC>();
                        }

                        // The undo amount is the seat's last recorded bet, or 0 when its history
                        // is empty.
                        int undoAmt = btc.betHistory.LastOrDefault();
                        ISFSObject undoData = new SFSObject();
                        undoData.PutText("seat", beatNo);
                        undoData.PutInt("bet", undoAmt);

                        undoBets.AddSFSObject(undoData);
                    }
                }
                // The request is sent even when no seat in the group matched and the array is
                // empty.
                gameS.SendUndoGroupBetRequest(undoBets);
            }
            return;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            Vector3 offset = new Vector3(0.5f, 0.5f, 0);
            GameObject infoPan = Game.totalPlayInfoRUI;

            if (section == Section.TRIPLE)
            {
                offset = new Vector3(-0.5f, 0.5f, 0);
                infoPan = Game.totalPlayInfoUI;
            }

            // This checks only the DOUBLE balance box, whichever section the button belongs to.
            if (gameS.insuffBalanceBox.activeSelf)
            {
                infoPan.SetActive(false);
                return;
            }

            int amount = GetTotalWinAmt();
            if (infoPan == null) return;

            int bgIndex = section == Section.DOUBLE ? 2 : 3;
            // The panel is shown only when betPriceMap has the section's key: 2 for DOUBLE, 3 for
            // TRIPLE.
            if (Aptitude.GameController.Instance.betPriceMap.ContainsKey(bgIndex))
            {
                int total = Aptitude.GameController.Instance.betPriceMap[bgIndex];
                infoPan.transform.Find("WinTxt").GetComponent<Text>().text = amount.ToString();
                infoPan.SetActive(true);
                infoPan.transform.position = transform.position + offset;
                // Storing this button is what lets RefreshInfoUI update the same panel after bets
                // change.
                groupBetBtn = gameObject.GetComponent<GroupBtnScript>();
            }
        }

        /// <summary>
        /// Sums seatBetDict over the ten seats of this group. For DOUBLE, a row button named "3"
        /// covers "30" to "39" and a column button named "3" covers "03", "13" ... "93". For TRIPLE
        /// with tab 2, the same buttons cover "230" to "239" and "203", "213" ... "293". The
        /// object's name must parse as an integer.
        /// </summary>
        public int GetTotalWinAmt()
        {
            int amount = 0;
            for (int i = 0; i < 10; i++)
            {
                string beatNo = null;
                if (row)
                {
                    switch (section)
                    {
                        case Section.DOUBLE:
                            beatNo = (i + Convert.ToInt32(gameObject.name) * 10).ToString("D2");
                            break;

                        case Section.TRIPLE:
                            // For tab 0 both arms give 0, so this equals tab * 100.
                            int startIndex = tab == 0 ? 0 : tab * 100;
                            beatNo = (startIndex + (i + Convert.ToInt32(gameObject.name) * 10)).ToString("D3");
                            break;
                    }
                }
                else
                {
                    switch (section)
                    {
                        case Section.DOUBLE:
                            beatNo = (i * 10 + Convert.ToInt32(gameObject.name)).ToString("D2");
                            break;

                        case Section.TRIPLE:
                            int startIndex = tab == 0 ? 0 : tab * 100;
                            beatNo = (startIndex + (i * 10 + Convert.ToInt32(gameObject.name))).ToString("D3");
                            break;
                    }
                }

                if (gameS.seatBetDict.ContainsKey(beatNo))
                {
                    amount += gameS.seatBetDict[beatNo];
                }

            }

            return amount;
        }

        /// <summary>
        /// If the section's info panel is null, returns before touching the balance box. Otherwise
        /// it hides the panel, then moves the box back onto the button and hides it.
        /// </summary>
        public void OnPointerExit(PointerEventData eventData)
        {
            GameObject infoPan;
            switch (section)
            {
                case Section.DOUBLE:
                    infoPan = Game.totalPlayInfoRUI;
                    break;

                case Section.TRIPLE:
                    infoPan = Game.totalPlayInfoUI;
                    break;

                default:
                    infoPan = Game.totalPlayInfoRUI;
                    break;
            }

            if (infoPan == null)
                return;
            infoPan.SetActive(false);

            GameObject insuffBox = gameS.insuffBalanceBox;
            if (section == Section.TRIPLE)
            {
                insuffBox = gameS.insuffBalanceBoxR;
            }

            if (insuffBox == null)
                return;

            insuffBox.transform.position = transform.position;
            insuffBox.SetActive(false);
        }
    }

}
