/*
 * Makes a row or column header on the DC betting grid act on the ten seats it covers. A left click
 * passes section, row, tab and the object's name to GameDC.SendBetArrayRequest. A right click
 * sends one undo request built from each covered seat's last bet. Hovering shows a tooltip with
 * the sum of the seatBetDict values for those seats. OnError places the insufficient-balance box
 * beside the header and hides the tooltip. The static grpBtnScript remembers the last header whose
 * tooltip was shown, so the static RefreshInfoUI can update that tooltip without an instance.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Sfs2X.Entities.Data;
using Aptitude;

namespace DC1
{
    public class GroupBtnDC : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
    {
        public GameObject[] groupBtn;
        public Text BalanceChip;
        public GameObject AlertBox;
        public Text AlertMsgTxt;
        public bool DoubleNo;
        /// <summary>
        /// True for a row header, where seats are name*10+i; false for a column header, where seats
        /// are i*10+name.
        /// </summary>
        public bool row;
        /// <summary>
        /// Only sections 2 and 3 produce seat ids. Section 3 also picks the left-offset popups, and
        /// every other value uses the right-offset ones.
        /// </summary>
        public int section;
        /// <summary>
        /// Used only in section 3, where tab*100 is added to every seat id.
        /// </summary>
        public int tab;
        /// <summary>
        /// Static and shared by every header. It is assigned in each instance's Start, which
        /// RefreshInfoUI and OnPointerEnter rely on having run.
        /// </summary>
        private static GameController gameController;

        /// <summary>
        /// Counts started GroupBtnDC instances across the whole scene, because it is static.
        /// </summary>
        private static int index;
        /// <summary>
        /// Last header whose tooltip OnPointerEnter showed; RefreshInfoUI reads it. It stays null
        /// until a tooltip has been shown once.
        /// </summary>
        private static GameObject grpBtnScript;

        /// <summary>
        /// Searches the parents for GameDC on every access rather than caching it.
        /// </summary>
        private GameDC gameS
        {
            get
            {
                return GetComponentInParent<GameDC>();
            }
        }

        void Start()
        {
            gameController = GameController.Instance;
            index++;
        }

        void OnEnable()
        {
            // Clearing first keeps btnClick registered once, even after repeated disable/enable
            // cycles.
            GetComponent<Button>().onClick.RemoveAllListeners();
            GetComponent<Button>().onClick.AddListener(btnClick);
        }

        public void btnClick()
        {
            gameS.audioManager.PlayMusic(GameUtil.Music.BUTTON);
            // The same object name is parsed as an integer for the seat math, so header objects
            // must be named with plain digits.
            gameS.SendBetArrayRequest(section, row, tab, this.name, OnError);
        }

        public void OnError(System.Exception e)
        {
            // Any other exception type leaves this empty, but the box is still shown, just with
            // blank text.
            string message = string.Empty;
            if (e is GameUtil.NotEnoughCoinsException)
            {
                message = "INSUFFICIENT BALANCE";
            }
            else if (e is GameUtil.MaxLimitReachedException)
            {
                message = "LIMIT EXCEEDED";
            }
            GameObject totalInfoUI = GameDC.totalPlayInfoRUI;
            GameObject insuffObj = gameS.insuffBalanceBox;
            Vector3 offset = new Vector3(40, 40f, 0f);
            // Section 3 mirrors the popup to the left and pairs insuffBalanceBoxR with
            // totalPlayInfoUI. Every other section uses the right offset, insuffBalanceBox and
            // totalPlayInfoRUI.
            if (section == 3)
            {
                offset = new Vector3(-40f, 40f, 0f);
                insuffObj = gameS.insuffBalanceBoxR;
                totalInfoUI = GameDC.totalPlayInfoUI;
            }
            insuffObj.transform.position = transform.position + offset;
            insuffObj.SetActive(true);
            // The box's first child must carry the Text that receives the message.
            insuffObj.transform.GetChild(0).GetComponent<Text>().text = message;
            // The tooltip is hidden so it never overlaps the box, and OnPointerEnter keeps it
            // hidden while the box is active.
            totalInfoUI.SetActive(false);
            if (e is GameUtil.NotEnoughCoinsException)
                UIManager.Instance.UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
            if (e is GameUtil.MaxLimitReachedException)
                UIManager.Instance.UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
        }

        public static void RefreshInfoUI()
        {
            // Nothing to refresh until a header has shown its tooltip at least once.
            if (grpBtnScript == null)
                return;
            GameObject totalInfoUI = GameDC.totalPlayInfoRUI;
            if (grpBtnScript.GetComponent<GroupBtnDC>().section == 3)
                totalInfoUI = GameDC.totalPlayInfoUI;
            // Only a tooltip that is still visible is rewritten; a hidden one waits for the next
            // OnPointerEnter.
            if (totalInfoUI != null && totalInfoUI.activeSelf)
            {
                int winAmount = grpBtnScript.GetComponent<GroupBtnDC>().GetTotalWinAmt();
                int section = grpBtnScript.GetComponent<GroupBtnDC>().section;
                if (gameController.betPriceMap.ContainsKey(section))
                {
                }
                totalInfoUI.transform.Find("WinTxt").GetComponent<Text>().text = winAmount.ToString();
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // A Button only raises onClick for the left button, so left clicks reach btnClick
            // through the listener added in OnEnable; only the right button acts here.
            if (eventData.button == PointerEventData.InputButton.Left)
            {

            }
            else if (eventData.button == PointerEventData.InputButton.Middle)
            {

            }
            else if (eventData.button == PointerEventData.InputButton.Right)
            {
                gameS.audioManager.PlayMusic(GameUtil.Music.UNDO);
                ISFSArray undoBets = new SFSArray();
                string seat = null;

                // Seats are built as in GetTotalWinAmt: two digits in section 2, three in section 3.
                for (int i = 0; i < 10; i++)
                {
                    if (row)
                    {
                        if (section == 2)
                        {
                            seat = (i + (System.Convert.ToInt32(name) * 10)).ToString("D2");
                        }
                        else if (section == 3)
                        {
                            int startIndex = tab == 0 ? 0 : tab * 100;
                            seat = (startIndex + (i + (System.Convert.ToInt32(name) * 10))).ToString("D3");
                        }
                    }
                    else
                    {
                        if (section == 2)
                        {
                            seat = ((i * 10) + System.Convert.ToInt32(name)).ToString("D2");
                        }
                        else if (section == 3)
                        {
                            int startIndex = tab == 0 ? 0 : tab * 100;
                            seat = (startIndex + ((i * 10) + System.Convert.ToInt32(name))).ToString("D3");
                        }
                    }

                    // Only seats that already hold a bet in seatBetDict go into the undo list.
                    if (gameS.seatBetDict.ContainsKey(seat))
                    {
                        ButtonDC scr = null;
                        // The seat id doubles as the scene object name of that seat's ButtonDC.
                        if (GameObject.Find(seat).GetComponent<ButtonDC>())
                        {
                            scr = GameObject.Find(seat).GetComponent<ButtonDC>();
                        }
                        // LastOrDefault yields 0 when the seat's bet history is empty.
                        int lastBet = scr.betHistory.LastOrDefault();

                        var SeatObj = new SFSObject();
                        SeatObj.PutText("seat", seat);
                        SeatObj.PutInt("bet", lastBet);
                        undoBets.AddSFSObject(SeatObj);
                    }
                }
                // All collected seats go out in a single request, which is still sent if no seat
                // had a bet.
                gameS.SendUndoGroupBetRequest(undoBets);
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            Vector3 offset = new Vector3(40, 40f, 0f);
            GameObject totalInfoUI = GameDC.totalPlayInfoRUI;
            GameObject insuffObj = gameS.insuffBalanceBox;
            if (section == 3)
            {
                offset = new Vector3(-40, 40f, 0f);
                totalInfoUI = GameDC.totalPlayInfoUI;
                insuffObj = gameS.insuffBalanceBoxR;
            }
            // An open insufficient-balance box takes priority: the tooltip stays hidden and
            // nothing is recomputed.
            if (insuffObj.activeSelf == true)
            {
                totalInfoUI.SetActive(false);
                return;
            }
            int winAmount = GetTotalWinAmt();
            if (totalInfoUI == null)
            {
                return;
            }
            // The tooltip appears only when betPriceMap has an entry for this section; otherwise
            // hovering shows nothing.
            if (gameController.betPriceMap.ContainsKey(section))
            {
                int pricePerEpisode = gameController.betPriceMap[section];

                totalInfoUI.transform.Find("WinTxt").GetComponent<Text>().text = (winAmount).ToString();
                totalInfoUI.SetActive(true);
                totalInfoUI.transform.position = transform.position + offset;
                // Records this header so RefreshInfoUI can update the open tooltip later.
                grpBtnScript = this.gameObject;
            }
        }

        /// <summary>
        /// Sums seatBetDict over the ten seats this header covers. The seat ids are built the same
        /// way as in the right-click undo.
        /// </summary>
        public int GetTotalWinAmt()
        {
            int winAmount = 0;
            for (int i = 0; i < 10; i++)
            {
                string seat = null;
                if (row)
                {
                    if (section == 2)
                    {
                        // Row header named "3" in section 2 gives seats "30" to "39".
                        seat = (i + (System.Convert.ToInt32(name) * 10)).ToString("D2");
                    }
                    else if (section == 3)
                    {
                        int startIndex = tab == 0 ? 0 : tab * 100;
                        // Tab 2, row header "3" gives "230" to "239". D3 keeps tab 0 ids three
                        // digits long, such as "030".
                        seat = (startIndex + (i + (System.Convert.ToInt32(name) * 10))).ToString("D3");
                    }

                }
                else
                {
                    if (section == 2)
                    {
                        // Column header "3" in section 2 gives "03", "13" and so on up to "93".
                        seat = ((i * 10) + System.Convert.ToInt32(name)).ToString("D2");
                    }
                    else if (section == 3)
                    {
                        int startIndex = tab == 0 ? 0 : tab * 100;
                        // Tab 1, column header "3" gives "103", "113" and so on up to "193".
                        seat = (startIndex + ((i * 10) + System.Convert.ToInt32(name))).ToString("D3");
                    }
                }
                // Seats without an entry add nothing, so an empty line sums to 0.
                if (gameS.seatBetDict.ContainsKey(seat))
                {
                    winAmount += gameS.seatBetDict[seat];
                }
            }
            return winAmount;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            GameObject totalInfoUI = null;
            // Sections other than 2 and 3 fall back to the same tooltip as section 2, matching
            // OnPointerEnter's choice.
            if (section == 2)
            {
                totalInfoUI = GameDC.totalPlayInfoRUI;
            }
            else if (section == 3)
            {
                totalInfoUI = GameDC.totalPlayInfoUI;
            }
            else
            {
                totalInfoUI = GameDC.totalPlayInfoRUI;
            }

            if (totalInfoUI == null)
            {
                return;
            }
            totalInfoUI.SetActive(false);

            GameObject insuffObj = gameS.insuffBalanceBox;
            if (section == 3)
            {
                insuffObj = gameS.insuffBalanceBoxR;
            }
            if (insuffObj == null)
            {
                return;
            }
            // The box is moved back onto the header before it is hidden; OnError re-offsets it
            // when it next appears.
            insuffObj.transform.position = this.transform.position;
            insuffObj.SetActive(false);
        }
    }
}
