/*
 * Shows the win dialog. With a multiplier above 1 and playerBonus on, a second dialog shows the
 * base win, the total and a multiplier sprite. Otherwise the first dialog shows the amount alone.
 */
using UnityEngine;
using Aptitude;
using UnityEngine.UI;

namespace STW1
{
    public class WindialogSTW : MonoBehaviour
    {
        [Header("Normal")]
        public Text winTxt;
        public GameObject winDialog1;
        [Space()]
        [Header("PowerSpin")]
        public Text winAmout;
        public Text totalWinAmout;
        public GameObject winDialog2;
        public Image powerSpinImage;

        public BonusSprites powerSpinImages;

        public void SetWinData(string winChips, int powerSpin)
        {

            if (powerSpin > 1 && GameController.Instance.playerBonus)
            {
                winDialog1.SetActive(false);
                winDialog2.SetActive(true);

                // winChips is the multiplied total, so integer division gives the base win. For
                // example, 300 with powerSpin 3 shows 100 and 300 and uses bonusSprites[2].
                // int.Parse throws on text that is not a number.
                winAmout.text = (int.Parse(winChips) / powerSpin).ToString();
                totalWinAmout.text = int.Parse(winChips).ToString();
                powerSpinImage.sprite = powerSpinImages.bonusSprites[powerSpin - 1];
            }
            else
            {
                winDialog1.SetActive(true);
                winDialog2.SetActive(false);
                winTxt.text = int.Parse(winChips).ToString();
            }


        }
        /// <summary>
        /// Hides the dialog and sets its scale back to 1.
        /// </summary>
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
            gameObject.transform.localScale = new Vector3(1f, 1f, 1f);

        }
    }
}
