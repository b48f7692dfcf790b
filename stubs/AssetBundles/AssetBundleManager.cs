// Stand-in for the AssetBundles plug-in (not the real AssetBundleManager): hands out the prefab the host registered per bundle/asset.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AssetBundles
{
    public abstract class AssetBundleLoadOperation : IEnumerator
    {
        public object Current { get { return null; } }
        public bool MoveNext() { return !IsDone(); }
        public void Reset() { }
        public abstract bool IsDone();
    }

    public class AssetBundleLoadManifestOperation : AssetBundleLoadOperation
    {
        public override bool IsDone() { return true; }
    }

    // Done one frame after it was asked for.
    public class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
    {
        internal UnityEngine.Object asset;
        internal int readyFrame;
        public override bool IsDone() { return Time.frameCount >= readyFrame; }
        public T GetAsset<T>() where T : UnityEngine.Object { return IsDone() ? asset as T : null; }
    }

    public static class AssetBundleManager
    {
        static readonly Dictionary<string, UnityEngine.Object> registered = new Dictionary<string, UnityEngine.Object>(StringComparer.OrdinalIgnoreCase);
        // Bundles asked for by LoadAssetAsync (host/tests).
        public static HashSet<string> LoadedBundles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        public static string BaseDownloadingURL;

        static AssetBundleManager()
        {
            Host.OnReset += () => { registered.Clear(); LoadedBundles.Clear(); BaseDownloadingURL = null; };
        }

        // Host: the prefab handed out for bundle/asset.
        public static void Register(string bundle, string asset, UnityEngine.Object prefab) { registered[bundle + "/" + asset] = prefab; }

        public static void SetSourceAssetBundleURL(string url) { BaseDownloadingURL = url; }
        /// <summary>
        /// In this stub the operation is done at once and nothing is fetched; the plug-in's
        /// Initialize loads the manifest bundle before its operation completes.
        /// </summary>
        public static AssetBundleLoadManifestOperation Initialize() { return new AssetBundleLoadManifestOperation(); }
        public static bool IsAssetBundleDownloaded(string bundle) { return LoadedBundles.Contains(bundle); }

        public static AssetBundleLoadAssetOperation LoadAssetAsync(string bundle, string asset, Type type)
        {
            LoadedBundles.Add(bundle);
            registered.TryGetValue(bundle + "/" + asset, out var prefab);
            if (prefab == null) Debug.LogError("There is no asset with name \"" + asset + "\" in " + bundle);
            return new AssetBundleLoadAssetOperation { asset = prefab, readyFrame = Time.frameCount + 1 };
        }
    }
}
