using Aptitude;
using TC1;
using UnityEngine;
using UnityEngine.UI;

namespace STW1
{
    public class GameSpinPrint : BaseGame
    {
        public AudioManager_TC audioManager;
        public Text Result;
        public bool powerSpinMode;
        public int powerSpinValue = 1;
    }
}
