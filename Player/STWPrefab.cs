using AssetBundles;
using UnityEngine;

namespace Player
{
    public static class STWPrefab
    {
        public static void Register()
        {
            AssetBundleManager.Register("stw1", "GameS2W", Host.Prefab("GameS2W", root =>
            {
                root.AddComponent<STW1.GameSpinPrint>();
            }));
        }
    }
}
