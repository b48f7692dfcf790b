using AssetBundles;
using UnityEngine;

namespace Player
{
    public static class DCPrefab
    {
        public static void Register()
        {
            AssetBundleManager.Register("dc1", "GameDC", Host.Prefab("GameDC", root =>
            {
                root.AddComponent<DC1.GameDC>();
            }));
        }
    }
}
