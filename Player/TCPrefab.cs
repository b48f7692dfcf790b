using UnityEngine;

namespace Player
{
    public static class TCPrefab
    {
        public static void Register()
        {
        }
    }
}
