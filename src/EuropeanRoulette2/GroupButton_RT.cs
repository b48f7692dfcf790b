using System;
using UnityEngine;
using UnityEngine.EventSystems;
using GameUtil;

namespace EuropeanRoulette2
{
    // An outside bet (RED, BLACK, ODD, EVEN, 1-18, 19-36, 1ST12, 2ND12, 3RD12, COL1-COL3); its GameObject
    // name is the seat and the group sent to the server. Left click bets the selected chip, right
    // click (also on its stake marker) takes the last stake back.
    public class GroupButton_RT : MonoBehaviour, IPointerClickHandler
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
                gameS.SendBetRequest(gameObject.name, gameObject.name, OnError);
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
