using System;
using System.Collections.Generic;
using Aptitude;
using GameUtil;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

namespace TC1
{
    public class Game : BaseGame
    {
        public static GameObject totalPlayInfoUI;
        public static GameObject totalPlayInfoRUI;

        public BetChipController_TC betChipsController;
        public tripleNumberPanelSwitch rightPanel;
        public GameObject insuffBalanceBox;
        public GameObject insuffBalanceBoxR;
        public Text Result;
        public Dictionary<string, int> seatBetDict = new Dictionary<string, int>();
        public int tripleBetTabIndex;
        public bool powerSpinMode;
        public int powerSpinValue = 1;

        public void PlayMusic(Music music) { }
        public void UpdateStatusMsg(string msg) { }
        public void SendBetArrayRequest(GroupBtnScript.Section section, bool row, int tab, string name, Action<Exception> onError) { }
        public void SendUndoGroupBetRequest(ISFSArray bets) { }
    }
}
