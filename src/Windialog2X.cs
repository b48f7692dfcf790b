/*
 * Shows a win split by a power-spin multiplier. For a multiplier above 1, the base win is the
 * total divided by the multiplier, the jackpot is the remainder, and the sprite at index
 * multiplier minus one is shown. For a multiplier of 1 or less, nothing changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Windialog2X : MonoBehaviour
{

    public Text winAmout;

    public Text totalWinAmout;
    public Text jackpotAmount;

    public Image powerSpinImage;

    public BonusSprites powerSpinImages;

    public void SetWinData(string winChips, int powerSpin)
    {
        Debug.Log(winChips + " winchips");
        if (powerSpin > 1)
        {
            // Integer division drops the remainder; for example, "1000" with powerSpin 3 gives a
            // base of 333 and a jackpot of 667, so the two parts still add up to the total.
            winAmout.text = (int.Parse(winChips) / powerSpin).ToString();
            totalWinAmout.text = winChips;

            // Unity's implicit bool on objects lets the jackpot field be left unassigned.
            if (jackpotAmount)
                jackpotAmount.text = (int.Parse(winChips) - (int.Parse(winChips) / powerSpin)).ToString();

            powerSpinImage.sprite = powerSpinImages.bonusSprites[powerSpin - 1];
        }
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
        gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
    }
}
