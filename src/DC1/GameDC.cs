using System;
using System.Collections.Generic;
using Aptitude;
using Sfs2X.Entities.Data;
using TC1;
using UnityEngine;
using UnityEngine.UI;

namespace DC1
{
    public class GameDC : BaseGame
    {
        public static GameObject totalPlayInfoUI;
        public static GameObject totalPlayInfoRUI;

        public AudioManager_TC audioManager;
        public GameObject insuffBalanceBox;
        public GameObject insuffBalanceBoxR;
        public Text Result;
        public Dictionary<string, int> seatBetDict = new Dictionary<string, int>();
        public bool powerSpinMode;
        public int powerSpinValue = 1;

        public void SendBetArrayRequest(int section, bool row, int tab, string name, Action<Exception> onError) { }
        public void SendUndoGroupBetRequest(ISFSArray bets) { }
    }
}
