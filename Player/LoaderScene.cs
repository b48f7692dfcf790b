using UnityEngine;

namespace Player
{
    // The Loader scene: the boot screen and the asset loader that stays for the whole run.
    public static class LoaderScene
    {
        public static void Build()
        {
            AssetLoaderObject();
        }

        public static AssetLoader AssetLoaderObject()
        {
            var loader = new GameObject("AssetLoader").AddComponent<AssetLoader>();
            loader.url = GameSettings.Instance.Server("http://203.0.113.10:8051/bundles/");
            return loader;
        }
    }
}
