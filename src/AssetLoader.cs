/*
 * Keeps one persistent loader object that points the AssetBundles manager at one of two source
 * URLs, loads its manifest, and then loads GameObject assets from bundles on request. Awake stores
 * the first instance in a static field. Start runs Initialize, which keeps the object across scene
 * loads, applies the URL chosen by the test flag and waits for the manager to finish.
 * DownloadAsset wraps the asynchronous load; unless creation is suppressed, it instantiates the
 * loaded prefab and hands the copy to onDownloadSuccess.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AssetLoader : MonoBehaviour
{

  
    /// <summary>
    /// Only the first Awake sets this; later instances leave it unchanged, so callers reach
    /// whichever loader woke first.
    /// </summary>
    public static AssetLoader Instance;
    public int version = 1;

    /// <summary>
    /// Receives the instantiated copy, not the loaded prefab, and only when the asset was found and
    /// dontCreate is false.
    /// </summary>
    public Action<GameObject> onDownloadSuccess;

    public string url;
    public string testUrl;

    public String assetBundleName;
    public string assetName;

    public Text infoText;

   

    private AssetBundle bundle;
    public bool test;
    // Use this for initialization
    IEnumerator Start()
    {
        yield return StartCoroutine(Initialize());
    }
    //extended the start method it initializes the manifest file 
    protected IEnumerator Initialize()
    {
        // Keeping this object across scenes keeps the static Instance valid after Loader switches
        // to the Lobby scene.
        DontDestroyOnLoad(gameObject);

        InitializeSourceURL();
        var request = AssetBundleManager.Initialize();
        if (request != null)
            yield return StartCoroutine(request);
    }

    public static bool isAssetBundleMissing(string bundleName)
    {
        return !AssetBundleManager.IsAssetBundleDownloaded(bundleName);
    }
    protected IEnumerator InstantiateGameObjectAsync(string assetBundleName, string assetName, bool dontCreate)
    {
        float startTime = Time.realtimeSinceStartup;
        // Load asset from assetBundle.
        AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync(assetBundleName, assetName, typeof(GameObject));
        // A null operation ends the coroutine with no callback and no log line.
        if (request == null)
        {
            yield break;
        }
        yield return StartCoroutine(request);
        // With dontCreate true the bundle and asset are only loaded, which lets Loader fetch games
        // ahead of time without creating them.
        if (!dontCreate)
        {
            {

                // Get the asset.
                GameObject asset = request.GetAsset<GameObject>();
                if (asset != null)
                {
                    GameObject temp = Instantiate(asset, new Vector3(1, 1, 1), Quaternion.identity);
                    if (onDownloadSuccess != null)
                        onDownloadSuccess(temp);
                }
                float finishTime = Time.realtimeSinceStartup - startTime;

                Debug.Log(assetName + ((asset == null) ? " was not" : " was") + " loaded successfully in " + finishTime + " seconds");
            }

        }
    }
    private void InitializeSourceURL()
    {
        // The URL is applied only here, during Initialize, so test must be set before Start runs.
        if (test)
        {
            AssetBundleManager.SetSourceAssetBundleURL(testUrl);
        }
        else
        {

            AssetBundleManager.SetSourceAssetBundleURL(url);

        }
    }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
   
    }




    void OnDisable()
    {
       

    }

    //Load the asset bundles from server
  public  IEnumerator DownloadAsset(string bundleName, string assetname,bool dontCreate=false)
    {
        //download the bundle
        yield return StartCoroutine(InstantiateGameObjectAsync(bundleName, assetname,dontCreate));
    }



    void OnDestroy()
    {

    }

}
