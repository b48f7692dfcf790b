using Aptitude;
using UnityEngine;

namespace Player
{
    public static class Bulletin
    {
        public static void Build(GameObject canvas, UIManager ui)
        {
        }
    }
}
