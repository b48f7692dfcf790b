using AssetBundles;
using UnityEngine;

namespace Player
{
    public static class RoulettePrefab
    {
        public static void Register()
        {
            AssetBundleManager.Register("rt1", "GameR1", Host.Prefab("GameR1", root =>
            {
                root.AddComponent<EuropeanRoulette2.GameR>();
            }));
        }
    }
}
