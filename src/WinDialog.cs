/*
 * Shows win amounts exactly as passed in: the total and the single, double and triple parts are
 * written without formatting. DisableDia hides the dialog and resets its scale to 1, so a scale
 * change applied while it was shown does not carry to the next showing. EnableDialog only toggles
 * visibility.
 */
using UnityEngine;
using UnityEngine.UI;

    public class WinDialog : MonoBehaviour
    {

        public Text winTxt;
     

        public Text winSingleTxt;
        public Text winDoubleTxt;
        public Text winTripleTxt;

        public void SetWinData(string winChips, string singleWinChips, string doubleWinChips, string tripleWinChips)
        {
          
            winTxt.text = winChips;
          
            winSingleTxt.text = singleWinChips;
            winDoubleTxt.text = doubleWinChips;
            winTripleTxt.text = tripleWinChips;
        }
        
   

        public void DisableDia()
        {
            gameObject.SetActive(false);
            Resize();
           
        }
        public void EnableDialog(bool enable)
        {
            gameObject.SetActive(enable);
           
        }
        public void Resize()
        {
            gameObject.transform.localScale = new Vector3(1f,1f,1f);
        }
    }
