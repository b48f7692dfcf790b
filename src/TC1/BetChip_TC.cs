/*
 * Makes a button act as a bet chip. A click plays the chip sound, resets every chip through the
 * parent Game's controller, records chipValue and spins the chip's first child. The selected chip
 * is marked by the shared highlight or, without it, by 1.2 scale. Hovering also scales a chip to
 * 1.2.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace TC1
{
	public class BetChip_TC : MonoBehaviour ,IPointerEnterHandler, IPointerExitHandler {

		public bool isSelected;
		public int chipValue;

		Game gameS { get { return transform.GetComponentInParent<Game>(); } }

		void Awake ()
		{
			// Removing old listeners first makes one click call SelectChip only once.
			this.GetComponent<Button>().onClick.RemoveAllListeners();
			this.GetComponent<Button>().onClick.AddListener(() => SelectChip() );
		}



		public void SelectChip () {
			
			gameS.PlayMusic(GameUtil.Music.CHIPS);

			gameS.betChipsController.ResetChips ();
			gameS.betChipsController.curSelectedChip=chipValue;
			// One full turn every 8 seconds; ResetChip cancels it.
			LeanTween.rotateAroundLocal (transform.GetChild(0).gameObject, Vector3.back, 360, 8).setLoopType (LeanTweenType.animationCurve);

			if (gameS.betChipsController.showHighlight) {
				gameS.betChipsController.chipHighlight.position = this.transform.position;
			}
			else
				this.transform.localScale = new Vector3(1.2f,1.2f,1.2f);
			isSelected = true;

		}

		internal void ResetChip()
		{
			// Cancels the tweens on the chip and on its spinning child, then resets the chip's
			// rotation and scale.
			LeanTween.cancel (gameObject);
			LeanTween.cancel(transform.GetChild(0).gameObject);

			transform.localRotation = Quaternion.identity;
			isSelected = false;
			transform.localScale = new Vector3(1f,1f,1f);

		}

        public void OnPointerExit(PointerEventData eventData)
        {
			// Without the highlight, the selected chip keeps its larger size.
			if (isSelected && !gameS.betChipsController.showHighlight)
				return;
			transform.localScale = new Vector3(1f,1f,1f);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
			transform.localScale = new Vector3(1.2f,1.2f,1.2f);
        }
    }
}
