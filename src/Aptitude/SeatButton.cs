using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Aptitude
{
    // A seat of a board, named as its number ("7", "47", "347"): a click stakes the selected chip, a
    // right click takes back its last stake; betHistory holds its stakes in order.
    public class SeatButton : MonoBehaviour, IPointerClickHandler
    {
        public List<int> betHistory = new List<int>();
        public Text betTxt;

        BaseGame gameS { get { return GetComponentInParent<BaseGame>(); } }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
                gameS.PlaceBet(gameObject.name);
            else if (eventData.button == PointerEventData.InputButton.Right)
                gameS.UndoSeat(gameObject.name);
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
