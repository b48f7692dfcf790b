/*
 * Fills one summary row from a GameHistory entry, a result text or sprite, and optional per-digit
 * images.
 */
using GameUtil;
using UnityEngine;
using UnityEngine.UI;

// A row of the summary tab.
public class GameSummaryItem : MonoBehaviour
{
    public Text gameNameTxt, gameIdTxt, ticketIdTxt, drawTimeTxt, playTxt, winTxt, endTxt, resultTxt;
    public Image resultImg;
    public Image[] resultImages;

    public void UpdateData(GameHistory gh, string result, Sprite resultSprite, Sprite[] images)
    {
        gameNameTxt.text = gh.gameName;
        gameIdTxt.text = gh.gameId;
        // A ticket id of 0 shows blank.
        ticketIdTxt.text = gh.ticketId == 0 ? string.Empty : gh.ticketId.ToString();
        drawTimeTxt.text = gh.DrawTime;
        playTxt.text = gh.playedChips.ToString();
        winTxt.text = gh.winChips.ToString();
        // Played minus won: 100 played and 30 won show 70.
        endTxt.text = (gh.playedChips - gh.winChips).ToString();
        resultTxt.text = result;
        resultImg.sprite = resultSprite;
        resultImg.gameObject.SetActive(resultSprite != null);
        // Jhandi Munda: one picture per digit of the result.
        for (int i = 0; i < resultImages.Length; i++)
        {
            // Digit d picks images[d-1], so a result of 36 shows images[2] and images[5]; null
            // images hide every slot.
            bool show = images != null && i < gh.luckyNo.Length;
            resultImages[i].gameObject.SetActive(show);
            if (show) resultImages[i].sprite = images[int.Parse(gh.luckyNo.Substring(i, 1)) - 1];
        }
    }
}
