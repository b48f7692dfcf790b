/*
 * Downloads a new build of the game and launches it. Upgrade sets the target path to the product
 * name plus .exe in the TEMP folder and starts DownloadAndSave. DownloadAndSave requests the build
 * URL, runs ShowProgress alongside it to update the slider and text every tenth of a second, and
 * on success writes the bytes in chunks, starts the saved file and quits. On a download error the
 * message is shown and nothing is written.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class UpdatePanel : MonoBehaviour
{

    private string pathToDownload;


    public Text text;


    private WWW www;
    public Slider slider;


    /// <summary>
    /// A field initializer runs when the component is created, so GameSettings.Instance must exist
    /// before this panel loads.
    /// </summary>
    internal string domainURL = GameSettings.Instance.Download(@"http://203.0.113.2/downloads/game/");
    public string appName
    {
        get { return GameSettings.Instance.buildName; }
    }
    public string url
    {
        get { return domainURL + appName; }
    }

    void Start()
    {
        slider.minValue = 0;
        slider.maxValue = 1.0f;
    }


    public void Upgrade()
    {
        UnityEngine.Debug.Log(string.Empty + System.Environment.GetEnvironmentVariable("TEMP"));
        // If TEMP is not set, the null path makes Path.Combine throw and no download starts.
        pathToDownload = Path.Combine(System.Environment.GetEnvironmentVariable("TEMP"), Application.productName + ".exe");
        StartCoroutine(DownloadAndSave());
    }
    public void Close()
    {
        StopCoroutine(DownloadAndSave());
        StopCoroutine(ShowProgress(www));
        if (www != null && !www.isDone)
        {
            www.Dispose();
        }

        gameObject.SetActive(false);
    }
    
    IEnumerator DownloadAndSave()
    {
        text.text = "Downloading...";
        www = new WWW(url);

      // Started without waiting, so progress updates run while this coroutine waits on the
      // request.
      StartCoroutine(ShowProgress(www));
        yield return www;
        if (www.error != null)
        {
            text.text = "Download failed\n" + www.error;
            yield break;
        }
        var bytes = www.bytes;
        text.text = "Saving to disk...";

        WriteAllBytes(pathToDownload, bytes, 4096);
    }
    IEnumerator ShowProgress(WWW www)
    {
        while (!www.isDone)
        {
            // Formatting with "F" rounds to two decimals before converting back, so the slider
            // moves in hundredths, e.g. 0.456 becomes 0.46.
            slider.value = Convert.ToSingle(www.progress.ToString("F"));
            text.text = "Downloading...\n" + string.Format("{0:P1}", www.progress);
            yield return new WaitForSeconds(0.1f);
        }
    }

    private void WriteAllBytes(string fileName, byte[] bytes, int chunkSizeDesired = 4096)
    {
        var fileStream = new FileStream(fileName, FileMode.Create);
        var binaryWriter = new BinaryWriter(fileStream);

        var bytesLength = bytes.Length;
        var numBytesWritten = 0;
        while (bytesLength > 0)
        {
            // For example, 10000 bytes in 4096-byte chunks are written as 4096, 4096 and then
            // 1808; an empty array skips the loop and leaves an empty file.
            var chunkSize = Mathf.Min(chunkSizeDesired, bytesLength);

            binaryWriter.Write(bytes, numBytesWritten, chunkSize);
            numBytesWritten += chunkSize;

            bytesLength -= chunkSize;
            slider.value = ((float)numBytesWritten / bytes.Length);
            text.text = "Saving to disk...\n" + string.Format("{0:P1}",  ((float)numBytesWritten / bytes.Length));
        }

        binaryWriter.Close();
        fileStream.Close();
       
        text.text = "Saved in disk";
        // The saved file is started before quitting, so the downloaded program takes over as this
        // one exits.
        Process.Start(fileName);
        Application.Quit();
    }

   

    internal void EnablePanel(bool v)
    {
        gameObject.SetActive(v);
    }
}
