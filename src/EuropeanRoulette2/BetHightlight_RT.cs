/*
 * Marks a bet on the roulette table. The second child is a value popup whose first child holds
 * chipHighLightTxt. EnableChipHighlightValue shows that popup for three seconds. Undo forwards to
 * the seat or group button found by seatNo. MoveToParent slides the marker home and destroys it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace EuropeanRoulette2
{
    public class BetHightlight_RT : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [HideInInspector]
        public Button undo;
        public bool seat;
        public string seatNo;
        public Text chipHighLightTxt;
        void Start()
        {
            transform.GetChild(1).gameObject.SetActive(false);
            // Overwrites any inspector value with the popup's text, so the popup must have a Text
            // as its first child.
            chipHighLightTxt = transform.GetChild(1).GetChild(0).GetComponent<Text>();
        }

        void Undo()
        {
            GameObject seatObj = GameObject.Find(seatNo);
            // The seat flag selects the handler: Button_RT for a single seat, GroupButton_RT
            // otherwise.
            if (seat)
                seatObj.GetComponent<Button_RT>().Undo();
            else
                seatObj.GetComponent<GroupButton_RT>().Undo();
        }

        public void EnableChipHighlightValue()
        {
            transform.GetChild(1).gameObject.SetActive(true);
            // Invoke calls DisableCH by name, so renaming that method stops the popup from hiding.
            Invoke("DisableCH", 3f);
        }

        void DisableCH()
        {
            transform.GetChild(1).gameObject.SetActive(false);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
        }

		public void ShowUndo()
		{
		}
		void HideUndo()
        {
            undo.gameObject.SetActive(false);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
        }

        /// <summary>
        /// This only runs when started as a coroutine. After a one-second pause it tweens to local
        /// origin over 2.5 s and then destroys the marker.
        /// </summary>
        public IEnumerator MoveToParent()
        {
            yield return new WaitForSeconds(1f);
            LeanTween.moveLocal(this.gameObject, new Vector3(0, 0, 0), 2.5f).setOnComplete(() =>
            {
                Debug.Log("Created");

                Destroy(gameObject);
            });
        }
    }
}
