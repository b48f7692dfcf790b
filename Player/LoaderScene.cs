/*
 * Builds the boot screen at startup: it first makes sure TEMP is set, creates the asset loader as
 * its own root object, then builds the Canvas with the loader, its progress slider, the update
 * panel and a hidden error dialog whose button quits.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    // The Loader scene: the boot screen (version check, update panel, error dialog) and the asset
    // loader that stays for the whole run.
    public static class LoaderScene
    {
        public static void Build()
        {
            // UpdatePanel saves the new build under TEMP, which Windows always sets.
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("TEMP")))
                Environment.SetEnvironmentVariable("TEMP", Path.GetTempPath());
            // The asset loader is created before the Canvas and is not parented to it.
            AssetLoaderObject();
            var canvas = new GameObject("Canvas");
            var loader = Ui.Add<Loader>(canvas, "Loader");
            loader.initialLoaderBg = Ui.Image(loader.gameObject, "InitialLoaderBg").gameObject;
            Ui.Text(loader.initialLoaderBg, "LoadingTxt", "LOADING...");
            loader.slider = Ui.Add<Slider>(loader.gameObject, "LoadingSlider");

            var update = Ui.Add<UpdatePanel>(loader.gameObject, "UpdatePanel");
            update.slider = Ui.Add<Slider>(update.gameObject, "DownloadSlider");
            update.text = Ui.Text(update.gameObject, "DownloadText");
            Ui.Button(update.gameObject, "UpdateCloseBtn", "CLOSE").onClick.AddListener(update.Close);
            loader.updatePanel = update;

            // The error dialog starts hidden and holds a fixed message; Loader keeps the
            // reference.
            loader.dialog = Ui.Child(loader.gameObject, "Dialog", false);
            Ui.Text(loader.dialog, "Message", "Error connecting to the server");
            Ui.Button(loader.dialog, "Quit", "QUIT").onClick.AddListener(loader.Quit);
        }

        public static AssetLoader AssetLoaderObject()
        {
            var loader = new GameObject("AssetLoader").AddComponent<AssetLoader>();
            // The bundle URL comes from GameSettings, which is passed a fixed default address.
            loader.url = GameSettings.Instance.Server("http://203.0.113.10:8051/bundles/");
            return loader;
        }
    }
}
