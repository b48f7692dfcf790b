using UnityEngine;

namespace Player
{
    public static class LobbyScene
    {
        public static void Build()
        {
        }
    }
}
