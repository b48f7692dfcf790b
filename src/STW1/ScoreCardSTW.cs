/*
 * Fills a row of history cells with past results and slides the row when a new entry appears.
 * Child 0 of each cell holds the result text, child 1 a bonus image and child 2 a time text. The
 * result, parsed as a number, picks the cell's background from scoreCardColors.
 */
using UnityEngine;
using UnityEngine.UI;
using Aptitude;

namespace STW1
{
    public class ScoreCardSTW : MonoBehaviour
    {
        public GameObject[] gamePlayHis;
        public Color[] scoreCardColors;
        [Space()]
        public BonusSprites powerValSprite;
        public void UpdateGamePlayHistory(int index, string data, int bonus, string time = "")
        {

            if (gamePlayHis.Length > 0)
            {
                gamePlayHis[index].transform.GetChild(0).GetComponent<Text>().text = data;
                gamePlayHis[index].transform.GetChild(2).GetComponent<Text>().text = time;

                // Text that is not a number leaves val at 0, so the cell takes scoreCardColors[0],
                // as every cell does after ClearHistory.
                int val;
                int.TryParse(data, out val);
                gamePlayHis[index].GetComponent<Image>().color = scoreCardColors[val];
                // Only bonuses above 1 raise the result text and show a bonus image, which stays
                // hidden unless playerBonus is on. For example, bonus 3 shows bonusSprites[2].
                if (bonus > 1)
                {
                    gamePlayHis[index].transform.GetChild(0).GetComponent<RectTransform>().offsetMin = new Vector2(0, 25f);
                    gamePlayHis[index].transform.GetChild(1).gameObject.SetActive(GameController.Instance.playerBonus);
                    gamePlayHis[index].transform.GetChild(1).GetComponent<Image>().sprite = powerValSprite.bonusSprites[bonus == 0 ? 0 : bonus - 1];

                }
                else
                {
                    gamePlayHis[index].transform.GetChild(0).GetComponent<RectTransform>().offsetMin = new Vector2(0, 10f);
                    gamePlayHis[index].transform.GetChild(1).gameObject.SetActive(false);
                }

            }

        }

        public void ShowScoreCardAnim()
        {
            // Shifts the row left by one cell width and hides the first cell. The row then tweens
            // back to its old x over 0.75 seconds, and the cell reappears when the tween
            // completes.
            Transform parent = gamePlayHis[0].transform.parent;
            Vector3 newPos = parent.localPosition;
            Vector3 size = gamePlayHis[0].GetComponent<RectTransform>().sizeDelta;
            gamePlayHis[0].GetComponent<CanvasGroup>().alpha = 0;
            parent.localPosition = new Vector3(parent.localPosition.x - size.x, parent.localPosition.y);
            LeanTween.moveLocalX(parent.gameObject, newPos.x, 0.75f).setOnComplete(() =>
            {
                gamePlayHis[0].GetComponent<CanvasGroup>().alpha = 1;
            });

        }

        public void ClearHistory()
        {
            // Clears the first ten cells. Bonus 1 takes the branch that hides the bonus image.
            for (int i = 0; i < 10; i++)
            {
                UpdateGamePlayHistory(i, string.Empty, 1, string.Empty);
            }
        }

    }
}
