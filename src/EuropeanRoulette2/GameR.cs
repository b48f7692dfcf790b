using Aptitude;
using GameUtil;
using UnityEngine;

namespace EuropeanRoulette2
{
    public class GameR : BaseGame
    {
        public BetChipController_RT betChipsController;

        public void PlayMusic(Music music) { }
    }
}
