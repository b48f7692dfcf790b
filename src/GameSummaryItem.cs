using GameUtil;
using UnityEngine;

public class GameSummaryItem : MonoBehaviour
{
    public void UpdateData(GameHistory gh, string result, Sprite resultImg, Sprite[] images) { }
}
