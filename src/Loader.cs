/*
 * Startup screen that checks the build version before entering the lobby. Start shows the splash
 * background and runs LoadALevel, which fetches the version JSON. On a request error it shows the
 * dialog and stops; on a version mismatch it opens the update panel and starts the download;
 * otherwise it loads the scene asynchronously while Update drives the slider. LoadAllGameAssets is
 * a separate path that loads eight bundles in sequence without instantiating them, raising the
 * slider by a tenth at each step, and then runs the same version check.
 */
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Loader : MonoBehaviour
{
    AsyncOperation async = null;
    public Slider slider;
    public GameObject initialLoaderBg;

    [Space]
    public UpdatePanel updatePanel;

    public GameObject dialog;
    public void Quit()
    {
    
        Application.Quit();
    }
    void Awake()
    {

    }
    // Use this for initialization
    void Start()
    {
        // Hiding the update panel and the dialog resets the screen before the version request
        // decides which one to show.
        initialLoaderBg.SetActive(true);
        updatePanel.EnablePanel(false);
        dialog.gameObject.SetActive(false);
        StartCoroutine(LoadALevel("Lobby"));

    }


    public IEnumerator LoadAllGameAssets()
    {
        yield return new WaitForSeconds(1f);
        initialLoaderBg.SetActive(false);
        Debug.Log("downloading asset 1 " + AssetLoader.isAssetBundleMissing("stw1"));
        slider.value = 0.1f;
        yield return StartCoroutine(AssetLoader.Instance.DownloadAsset("stw1", "GameS2W", true));
        Debug.Log("downloading asset 2 " + AssetLoader.isAssetBundleMissing("tc1"));
        slider.value = 0.2f;
        yield return StartCoroutine(AssetLoader.Instance.DownloadAsset("tc1", "GameTC", true));

        Debug.Log("downloading asset 3"  +AssetLoader.isAssetBundleMissing("tc1"));
        slider.value = 0.3f;
        yield return StartCoroutine(AssetLoader.Instance.DownloadAsset("dc1", "GameDC", true));

        Debug.Log("downloading asset 4" + AssetLoader.isAssetBundleMissing("dc1"));
        slider.value = 0.4f;
        yield return StartCoroutine(AssetLoader.Instance.DownloadAsset("jj1", "GameJJ", true));

        Debug.Log("downloading asset 5" + AssetLoader.isAssetBundleMissing("jj1"));
        slider.value = 0.5f;
        yield return StartCoroutine(AssetLoader.Instance.DownloadAsset("sc1", "GameSC", true));
        Debug.Log("downloading asset 6" + AssetLoader.isAssetBundleMissing("sc1"));
        slider.value = 0.6f;
        yield return StartCoroutine(AssetLoader.Instance.DownloadAsset("fc1", "GameFC", true));

        Debug.Log("downloading asset 7" + AssetLoader.isAssetBundleMissing("fc1"));
        slider.value = 0.7f;
        yield return StartCoroutine(AssetLoader.Instance.DownloadAsset("rt1", "GameR1", true));
        Debug.Log("downloading asset 8" + AssetLoader.isAssetBundleMissing("rt1"));
        slider.value = 0.8f;
        yield return StartCoroutine(AssetLoader.Instance.DownloadAsset("dc_ab1", "GameDC_AB", true));
        Debug.Log("downloading complete" + AssetLoader.isAssetBundleMissing("dc_ab1"));
    
        StartCoroutine(LoadALevel("Lobby"));

    }

    /// <summary>
    /// Only LoadALevel calls this, and only after isDone is true, so the fallback text is not
    /// reached there.
    /// </summary>
    string jsonData(WWW url)
    {
        if (url.isDone)
        {

            return url.text;
        }
        return "not loaded";
    }

    IEnumerator LoadALevel(string levelName)
    {
        string data = string.Empty;
        string versionUrl =
            GameSettings.Instance.Server("http://203.0.113.10:8051/gameserver/gameHistoryREST/getversion");
        WWW www = new WWW(versionUrl);
        // Checks once per frame until the request finishes, whether it succeeds or fails.
        while (!www.isDone)
        {
            yield return null;
        }
        if (www.isDone)
        {
            data = jsonData(www);
        }
        else
        {
            Debug.Log("Error Connecting to server");
            dialog.gameObject.SetActive(true);
        }
        // Errors are checked after the text is read because isDone is also true on failure; the
        // coroutine stops here before any parsing.
        if (www.error != null)
        {
            dialog.gameObject.SetActive(true);
            www.Dispose();
            yield break;
        }
        VersionObject version = JsonMapper.ToObject<VersionObject>(data);
        www.Dispose();
        // D is compared with Application.version for inequality, so any difference, older or
        // newer, triggers the update, e.g. "1.2" against "1.3".
        if (version.D != Application.version)
        {
            updatePanel.EnablePanel(true);
            updatePanel.Upgrade();
        }
        else
        {
            Debug.Log("loading scene");
            yield return new WaitForSeconds(1f);
            async = SceneManager.LoadSceneAsync(levelName);
            yield return async;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (async != null)
        {
            // AsyncOperation progress stops at 0.9 until the scene activates, so dividing by 0.9
            // maps it to 0..1. The 0.8 floor keeps the bar from dropping below the last asset
            // step. For example, progress 0.45 gives 0.5, which is clamped to 0.8, and 0.9 gives
            // 1.0.
            float progress = Mathf.Clamp(async.progress / 0.9f, 0.8f, 1.0f);
            slider.value = progress;
        }
    }
}
