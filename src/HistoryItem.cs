/*
 * Shows one game-history record as a row of text fields and, on a left click, passes a key taken
 * from the GameObject's name to the historyClicked callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HistoryItem : MonoBehaviour, IPointerClickHandler {

	public Text sNoTxt, gameIDTxt, startCTxt, playTxt, winTxt, endCTxt, endPTxt, resultTxt;
	public Action<string> historyClicked;

	public void OnPointerClick (PointerEventData eventData) {
		if ((eventData.button == PointerEventData.InputButton.Left) && (historyClicked != null)) {
			// Drops the last character of the GameObject name, so "row12" gives "row1"; an empty
			// name throws.
			historyClicked (name.Substring (0, name.Length - 1));
		}
	}

	public void UpdateHistory(int sNo, GameUtil.GameHistory gameHistroy) {
		// sNo is zero-based, so 0 shows as "1".
		sNoTxt.text = (sNo + 1).ToString ();
		gameIDTxt.text = gameHistroy.gameId;
		startCTxt.text = gameHistroy.startChip.ToString();
		playTxt.text = gameHistroy.playedChips.ToString();
		winTxt.text = gameHistroy.winChips.ToString(); 
		endCTxt.text = gameHistroy.endChip.ToString(); 
		// Played chips minus won chips, so 50 played and 20 won shows 30.
		endPTxt.text = (gameHistroy.playedChips - gameHistroy.winChips).ToString(); 
		resultTxt.text = gameHistroy.luckyNo;
	}
}
