/*
 * Holds the bet chips and the selected chip value, and in Awake shows the shared highlight marker
 * only if showHighlight is set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TC1
{
	public class BetChipController_TC : MonoBehaviour {

		public BetChip_TC[] betChips;

		/// <summary>
		/// Receives the chosen chip's chipValue, not its array index.
		/// </summary>
		[Space]
		public int curSelectedChip ;

		public Transform chipHighlight; 

		[Space]
		public bool showHighlight;
		// Use this for initialization
		void Awake () {

			if (!showHighlight)
			{
				chipHighlight.gameObject.SetActive(false);

			}
			else
			{
				chipHighlight.gameObject.SetActive(true);

			}
		}

		public void SelectChip(int index)
		{
			betChips [index].SelectChip ();
		}

		/// <summary>
		/// Clears the selection, spin and scale of every chip before a new one is selected.
		/// </summary>
		internal void ResetChips()
		{
			foreach (BetChip_TC chip in betChips)
			{
				chip.ResetChip();
			}
		}



	}
}
