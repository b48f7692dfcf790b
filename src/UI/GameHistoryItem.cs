using System;
using UnityEngine;

namespace UI
{
    public class GameHistoryItem : MonoBehaviour
    {
        public Action<string> gameHistoryClicked;
    }
}
