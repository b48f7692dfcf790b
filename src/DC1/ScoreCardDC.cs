/*
 * Writes result strings into a fixed list of history Text slots, with optional matching spin-time
 * labels. ClearHistory blanks the first twelve slots, so gamePlayHis needs at least twelve
 * entries.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DC1
{
	public class ScoreCardDC : MonoBehaviour
	{

		public Text[] gamePlayHis;
		public Text[] spinTime;

		void Start()
		{

		}

		void Update()
		{

		}

		public void UpdateGamePlayHistory(int index, string data, int bonus, string time = "")
		{
			gamePlayHis[index].text = data;
			// A null or blank time keeps the previous label, and an index beyond spinTime only
			// updates the result text.
			if (time != null && time.Trim().Length > 0 && index < spinTime.Length)
				spinTime[index].text = time;
		}

		public void ClearHistory()
		{
			for (int i = 0; i < 12; i++)
			{
				UpdateGamePlayHistory(i, string.Empty, 1,string.Empty);
				// UpdateGamePlayHistory skips a blank time, so the old one is cleared here.
				if (i < spinTime.Length)
					spinTime[i].text = string.Empty;
			}
		}
	}
}
