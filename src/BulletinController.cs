/*
 * Shows a scrolling bulletin message fetched from the server. Each time the object is enabled, the
 * text is placed just past the right edge of the screen and tweened leftward in an endless loop,
 * and a download of the message endpoint starts. The JSON reply sets the text and the active flag,
 * and Enable then shows or hides the panel through its CanvasGroup alpha. Disabling the object
 * cancels the tween.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BulletinController : MonoBehaviour
{
    public Text text;
    public string url
    {
        get
        {
            return Aptitude.SFSConnect.Instance.baseURL + "message/index";
        }
    }

    [HideInInspector]
    public bool active;



    private static Action rm;



    IEnumerator Download()
    {
       
            WWW www = new WWW(URLAntiCacheRandomizer(url));

            yield return www;

            if (www.error == null)
            {
                Processjson(www.text);
            }
            else
            {
                Debug.Log("ERROR: " + www.error);
            }
            www.Dispose();
        
    }

    void OnEnable()
    {
        // Cancelling first stops a second tween from stacking on the same text when the object is
        // enabled again.
        LeanTween.cancel(text.gameObject);
        Vector2 res = new Vector2(Screen.width, Screen.height);
        // Half the screen width plus half the text width puts the text's centre where its left
        // edge just clears the right side, with a centred pivot and parent. For example, a
        // 1920-wide screen and 600-wide text give 960 + 300 = 1260.
        var sizeAdj = res.x / 2 + text.GetComponent<RectTransform>().sizeDelta.x / 2;
    
        text.gameObject.transform.localPosition = new Vector3(sizeAdj, text.gameObject.transform.localPosition.y, text.gameObject.transform.localPosition.z);
         // The end point is the left edge minus the full text width, so the text leaves the screen
         // entirely before the clamp loop restarts it from the start position every 20 seconds.
         LeanTween.moveLocalX(text.gameObject, - res.x / 2 - text.GetComponent<RectTransform>().sizeDelta.x, 20).setOnComplete(() => {
                     

          }).setLoopClamp(-1).setLoopCount(-1);

        StartCoroutine(Download());

    }
  
   
    void OnDisable()
    {

        LeanTween.cancel(text.gameObject);
    }


    void Processjson(string jsonString)
    {

        // JsonUtility fills only the fields named message and active, so the reply's keys must
        // match those names.
        Message mes = JsonUtility.FromJson<Message>(jsonString);

        string jsonmsg = mes.message;
       active = mes.active;

        text.text = jsonmsg;

        if (!active)
        {

            
            Enable(false);
        }
        else
        {
            Enable(true);
         }

    }

    public void Enable(bool enable)
    {
        if (enable)
        {

            // Enable(true) shows the panel only when the last reply marked it active, so outside
            // callers cannot reveal an inactive bulletin.
            if(active)
            GetComponent<CanvasGroup>().alpha = 1;

        }
        else
        {
            GetComponent<CanvasGroup>().alpha = 0;

        }
    }

    //make sure that the get request is downloading the new file and not caching an old file
    public string URLAntiCacheRandomizer(string url)
    {
        // Two random seven-digit numbers are appended as a query value so that each request URL
        // differs, e.g. url?p=12345676543210.
        string prefix = string.Empty;

        prefix += UnityEngine.Random.Range(1000000, 8000000).ToString();
        prefix += UnityEngine.Random.Range(1000000, 8000000).ToString();

        return url + "?p=" + prefix;
    }
}
