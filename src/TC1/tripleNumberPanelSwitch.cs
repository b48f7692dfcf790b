/*
 * Manages ten triple-number panels and their tab headers. Switch and panSwitcher show panel panNo
 * and hide the rest. Through ChangeTabSprite they set each header's sprite, height and Tab flags,
 * then store panNo in Game.tripleBetTabIndex; panSwitcher also plays the button sound. A header is
 * marked BET when IsBetExists finds a positive seatBetDict value in its hundred: panel 4 checks
 * "400" to "499". Reset rebuilds the headers from the stored index without changing which panel is
 * visible.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Aptitude;

namespace TC1
{
    public class tripleNumberPanelSwitch : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        /// <summary>
        /// Both arrays are read at indexes 0 to 9, so each needs at least ten entries.
        /// </summary>
        public GameObject[] tripleNumberPan;
        public Button[] tripleBetTabHeader;
        public Sprite enableSprite;
        public Sprite disableSprite;
        public Sprite betSprite;
        public Sprite highlightedSprite;
        public enum TabState
        {
            HIGHLIGHTED,
            SELECTED,
            UNSELECTED,
            BET
        }

        Game gameS { get { return GetComponentInParent<Game>(); } }

        public void Switch(int panNo)
        {
            for (int i = 0; i < 10; i++)
            {
                // Every panel is hidden first and only panNo is shown again. A panNo outside 0 to
                // 9 leaves all panels hidden and marks every header as either bet or unselected.
                tripleNumberPan[i].SetActive(false);
                if (i == panNo)
                {
                    ChangeTabSprite(i, TabState.SELECTED);
                    tripleNumberPan[panNo].SetActive(true);
                }
                else
                {
                    if (IsBetExists(i))
                    {
                        ChangeTabSprite(i, TabState.BET);
                    }
                    else
                    {
                        ChangeTabSprite(i, TabState.UNSELECTED);
                    }
                }

            }
            gameS.tripleBetTabIndex = panNo;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {

        }

        public void OnPointerExit(PointerEventData eventData)
        {

        }

        public void OnPointerClick(PointerEventData eventData)
        {
            Debug.Log("click");
        }

        public void panSwitcher(int panNo)
        {
            gameS.PlayMusic(GameUtil.Music.BUTTON);
            for (int i = 0; i < 10; i++)
            {
                tripleNumberPan[i].SetActive(false);
                if (i == panNo)
                {
                    ChangeTabSprite(i, TabState.SELECTED);
                    tripleNumberPan[panNo].SetActive(true);
                }
                else
                {
                    if (IsBetExists(i))
                    {
                        ChangeTabSprite(i, TabState.BET);
                    }
                    else
                    {
                        ChangeTabSprite(i, TabState.UNSELECTED);
                    }
                }

            }
            gameS.tripleBetTabIndex = panNo;

        }

        /// <summary>
        /// Returns panel panelIndex for 0 to 9, and null for any other index.
        /// </summary>
        public GameObject GetTabById(int panelIndex)
        {
            for (int i = 0; i < 10; i++)
            {
                if (panelIndex == i)
                {
                    return tripleNumberPan[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Seats are formatted with three digits, so panel 0 checks "000" to "099". Zero and
        /// negative values do not count as bets, and the loop stops at the first positive one.
        /// </summary>
        public bool IsBetExists(int panelIndex)
        {
            int start = panelIndex * 100;
            int end = start + 100;

            bool betExists = false;

            GameController gameController = GameController.Instance;
            for (int i = start; i < end; i++)
            {
                string seat = i.ToString("D3");
                if (gameS.seatBetDict.ContainsKey(seat))
                {
                    int val = gameS.seatBetDict[seat];
                    if (val > 0)
                    {
                        betExists = true;
                        break;
                    }
                }
            }
            return betExists;
        }

        /// <summary>
        /// HIGHLIGHTED has no case, so it leaves the header untouched. Selected and bet headers sit
        /// at local y 1 and unselected ones at y 2; x is kept.
        /// </summary>
        public void ChangeTabSprite(int tabIndex, TabState tabState)
        {
            RectTransform rectTran = tripleBetTabHeader[tabIndex].GetComponent<RectTransform>();
            Image image = tripleBetTabHeader[tabIndex].GetComponent<Image>();
            Tab tab = tripleBetTabHeader[tabIndex].GetComponent<Tab>();
            switch (tabState)
            {
                case TabState.BET:
                    image.sprite = betSprite;
                    rectTran.localPosition = new Vector2(rectTran.localPosition.x, 1);
                    tab.isSelected = false;
                    tab.isBet = true;
                    break;
                case TabState.SELECTED:
                    image.sprite = enableSprite;
                    tab.isSelected = true;
                    tab.isBet = false;
                    rectTran.localPosition = new Vector2(rectTran.localPosition.x, 1);
                    break;
                case TabState.UNSELECTED:
                    image.sprite = disableSprite;
                    rectTran.localPosition = new Vector2(rectTran.localPosition.x, 2);
                    tab.isSelected = false;
                    tab.isBet = false;
                    break;

            }
        }

        public void Reset()
        {
            for (int i = 0; i < 10; i++)
            {
                // Every other header becomes UNSELECTED, even one with bets, until the next Switch
                // restores the BET state.
                if (gameS.tripleBetTabIndex == i)
                {
                    ChangeTabSprite(i, TabState.SELECTED);
                }
                else
                {
                    ChangeTabSprite(i, TabState.UNSELECTED);
                }
            }
        }

        /// <summary>
        /// Only sets each Tab's tabState field, with header 0 as SELECTED; sprites, positions and
        /// panels are left unchanged.
        /// </summary>
        public void ResetTabs()
        {
            for (int i = 0; i < 10; i++)
            {
                if (i == 0) // first selected one
                {
                    tripleBetTabHeader[i].GetComponent<Tab>().tabState = TabState.SELECTED;
                }
                else
                {
                    tripleBetTabHeader[i].GetComponent<Tab>().tabState = TabState.UNSELECTED;
                }
            }
        }


    }
}
