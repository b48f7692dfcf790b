using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace TC1
{
    // A seat of the board, named by its number ("7", "47", "347"): a click stakes the selected chip,
    // a right click takes back the last stake.
    public class ButtonTC : MonoBehaviour, IPointerClickHandler
    {
        public List<int> betHistory = new List<int>();
        public Text betTxt;

        Game gameS { get { return GetComponentInParent<Game>(); } }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
                gameS.SendBetRequest(gameObject.name);
            else if (eventData.button == PointerEventData.InputButton.Right)
                gameS.SendClearSeatRequest(gameObject.name);
        }

        // The seat's stake is now total: a rise is one more stake, a fall takes stakes off the end.
        public void SetStake(int total)
        {
            while (betHistory.Count > 0 && betHistory.Sum() > total)
                betHistory.RemoveAt(betHistory.Count - 1);
            if (betHistory.Sum() < total)
                betHistory.Add(total - betHistory.Sum());
            betTxt.text = total > 0 ? total.ToString() : string.Empty;
        }
    }
}
