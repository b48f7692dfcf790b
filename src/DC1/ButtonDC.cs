using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DC1
{
    // A seat of the Double Chance board, named as its number ("00"-"99"). Left click stakes the selected
    // chip, right click takes off its last stake; betHistory holds its stakes in order.
    public class ButtonDC : MonoBehaviour, IPointerClickHandler
    {
        public List<int> betHistory = new List<int>();
        public Text betTxt;

        GameDC gameS { get { return GetComponentInParent<GameDC>(); } }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
                gameS.PlaceBet(name);
            else if (eventData.button == PointerEventData.InputButton.Right)
                gameS.UndoSeat(name);
        }
    }
}
