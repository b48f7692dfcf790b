using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
    // A history row of the printer dialog; the row is named "<ticketId>H".
    public class GameHistoryItem : MonoBehaviour, IPointerClickHandler
    {
        public Action<string> gameHistoryClicked;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && gameHistoryClicked != null)
            {
                gameHistoryClicked(name.Substring(0, name.Length - 1));
            }
        }
    }
}
