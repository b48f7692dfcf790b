using Aptitude;
using UnityEngine;

namespace Player
{
    public static class InfoDialogs
    {
        public static void Build(GameObject canvas, UIManager ui)
        {
        }
    }
}
