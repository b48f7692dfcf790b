using AssetBundles;
using UnityEngine;

namespace Player
{
    public static class TCPrefab
    {
        public static void Register()
        {
            AssetBundleManager.Register("tc1", "GameTC", Host.Prefab("GameTC", root =>
            {
                root.AddComponent<TC1.Game>();
            }));
        }
    }
}
