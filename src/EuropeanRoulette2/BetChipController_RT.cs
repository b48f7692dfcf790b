/*
 * Holds the roulette bet chips and the shared highlight that marks the selected one. BetChip_RT
 * writes the selected chip's value into curSelectedChip and calls SetChipHighLightPos to move the
 * highlight.
 */
using UnityEngine;
using GameUtil;

namespace EuropeanRoulette2
{
    public class BetChipController_RT : MonoBehaviour
    {
        public BetChip_RT[] betChips;

        [Space]
        public int curSelectedChip;
        public Transform chipHighlight;
        [Space]
        public bool showHighlight;

        void Awake()
        {
            if (!showHighlight)
            {
                chipHighlight.gameObject.SetActive(false);
            }
            else
            {
                chipHighlight.gameObject.SetActive(true);
            }
        }

        public void SetChipHighLightPos(Transform chip)
        {
            chipHighlight.SetParent(chip.parent);
            // The highlight is reparented next to the chip and placed 4.3 units below its centre.
            chipHighlight.localPosition = new Vector3(chip.localPosition.x, chip.localPosition.y - 4.3f, 0);
        }

        /// <summary>
        /// Takes an array index into betChips, not a chip value.
        /// </summary>
        public void SelectChip(int index)
        {
            betChips[index].SelectChip();
        }

        internal void ResetChips()
        {
            foreach (BetChip_RT b in betChips)
            {
                b.ResetChip();
            }
        }
    }
}
