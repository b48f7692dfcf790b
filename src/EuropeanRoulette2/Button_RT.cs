using System;
using UnityEngine;
using UnityEngine.EventSystems;
using GameUtil;

namespace EuropeanRoulette2
{
    // A number seat, 0 to 36; its GameObject name is the seat sent to the server. Left click bets
    // the selected chip, right click (also on its stake marker) takes the last stake back.
    public class Button_RT : MonoBehaviour, IPointerClickHandler
    {
        private GameR gameS
        {
            get
            {
                return GetComponentInParent<GameR>();
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                gameS.PlayMusic(Music.BUTTON);
                gameS.SendBetRequest(gameObject.name, string.Empty, OnError);
            }
            else if (eventData.button == PointerEventData.InputButton.Right)
            {
                Undo();
            }
        }

        public void Undo()
        {
            gameS.PlayMusic(Music.UNDO);
            gameS.SendUndoRequest(gameObject.name);
        }

        public void OnError(Exception e)
        {
            gameS.ShowBetError(e);
        }
    }
}
