using UnityEngine;

namespace Player
{
    public static class STWPrefab
    {
        public static void Register()
        {
        }
    }
}
