using UnityEngine;
using UnityEngine.EventSystems;
using Aptitude;

namespace EuropeanRoulette2
{
    // A number seat, 0 to 36; its GameObject name is the seat sent to the server. Left click bets
    // the selected chip, right click (also on its stake marker) takes the last stake back.
    public class Button_RT : MonoBehaviour, IPointerClickHandler
    {
        BaseGame gameS { get { return GetComponentInParent<BaseGame>(); } }

        // The group sent with the stake: none for a number.
        protected virtual string Group { get { return null; } }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
                gameS.PlaceBet(gameObject.name, Group);
            else if (eventData.button == PointerEventData.InputButton.Right)
                Undo();
        }

        public void Undo()
        {
            gameS.UndoSeat(gameObject.name);
        }
    }
}
