/*
 * Swaps a tab header's sprite on hover between the highlighted and disabled sprites of the
 * tripleNumberPanelSwitch two levels up. tripleNumberPanelSwitch sets isSelected and isBet, which
 * keep selected and bet tabs on their own sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace TC1
{
    public class Tab : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public tripleNumberPanelSwitch.TabState tabState;

        [HideInInspector]
        public bool isSelected { get; set; }

        [HideInInspector]
        public bool isBet { get; set; }

        Button button;
        Sprite highlightSprite;
        Sprite normalSprite;

        void Start()
        {
            button = GetComponent<Button>();
            // The switch must sit on the grandparent; its sprites are copied only once, at Start.
            highlightSprite = transform.parent.parent.GetComponent<tripleNumberPanelSwitch>().highlightedSprite;
            normalSprite = transform.parent.parent.GetComponent<tripleNumberPanelSwitch>().disableSprite;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (!isSelected && !isBet)
            {
                button.image.sprite = highlightSprite;
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (!isSelected && !isBet)
            {
                button.image.sprite = normalSprite;
            }
        }
    }
}
