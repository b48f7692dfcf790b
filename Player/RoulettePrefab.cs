using UnityEngine;

namespace Player
{
    public static class RoulettePrefab
    {
        public static void Register()
        {
        }
    }
}
