/*
 * Makes a roulette bet chip respond to the pointer. Hovering enlarges it to 1.2 and shows its
 * dummy highlight. A left click runs SelectChip, which clears the selection state of every chip in
 * the controller before marking this one. While selected, Update moves the shared highlight to
 * this chip every frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using GameUtil;

namespace EuropeanRoulette2
{
    public class BetChip_RT : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
    {
        public int chips;
        public Transform dummyChipHighliht;

        /// <summary>
        /// Searches the parents for GameR on every access, and the chip relies on it for the
        /// controller and sounds.
        /// </summary>
        private GameR gameS
        {
            get
            {
                return GetComponentInParent<GameR>();
            }
        }

        public bool isSelected { get; set; }

        void Update()
        {
            if (isSelected)
            {
                // Re-placing the highlight each frame keeps it following the chip while layout or
                // tweens move it.
                gameS.betChipsController.SetChipHighLightPos(transform);
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            dummyChipHighliht.gameObject.SetActive(true);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                SelectChip();
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            transform.localScale = new Vector3(1f, 1f, 1f);
        }

        public void SelectChip()
        {
            gameS.PlayMusic(Music.CHIPS);
            // Every chip, this one included, is reset to scale 1, unselected, dummy highlight off,
            // and its spinning child's tween cancelled, so only one chip ever stays selected.
            for (int i = 0; i < gameS.betChipsController.betChips.Length; i++)
            {
                gameS.betChipsController.betChips[i].transform.localScale = new Vector3(1f, 1f, 1f);
                gameS.betChipsController.betChips[i].isSelected = false;
                gameS.betChipsController.betChips[i].dummyChipHighliht.gameObject.SetActive(false);
                LeanTween.cancel(gameS.betChipsController.betChips[i].transform.GetChild(1).gameObject);
            }
            // The controller stores this chip's value, not its array index.
            gameS.betChipsController.curSelectedChip = chips;
            isSelected = true;
            if (gameS.betChipsController.showHighlight)
            {
                gameS.betChipsController.chipHighlight.gameObject.SetActive(true);
                gameS.betChipsController.chipHighlight.localPosition = transform.localPosition;
            }

            else
            {
                gameS.betChipsController.chipHighlight.gameObject.SetActive(false);
                // Without the shared highlight, the chosen chip stays enlarged to mark the
                // selection.
                transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            }
            dummyChipHighliht.gameObject.SetActive(true);

            // The second child turns a full circle every 8 s. That tween is the one cancelled when
            // another chip is chosen or ResetChip runs.
            LeanTween.rotateAroundLocal(transform.GetChild(1).gameObject, Vector3.back, 360f, 8f).setLoopType(LeanTweenType.animationCurve);

            // This runs last, so it overrides the localPosition set just above with the reparented
            // position below the chip.
            gameS.betChipsController.SetChipHighLightPos(transform);
        }

        internal void ResetChip()
        {
            isSelected = false;
            transform.localScale = new Vector3(1f, 1f, 1f);
            LeanTween.cancel(transform.GetChild(1).gameObject);
        }
    }
}
