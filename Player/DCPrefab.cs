using UnityEngine;

namespace Player
{
    public static class DCPrefab
    {
        public static void Register()
        {
        }
    }
}
