// Stand-in for the Unity engine (not Unity): UnityEngine.UI controls (Text, Image, Button, Toggle, InputField, Slider).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Text : Graphic
    {
        public string text = "";
        public TextAnchor alignment = TextAnchor.UpperLeft;
        public int fontSize = 14;
        public Text() { color = new Color(0.196f, 0.196f, 0.196f, 1f); }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
        public bool preserveAspect;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        // The target graphic as an Image; when none was set, the Image on the same object.
        public Image image
        {
            // Unity's Selectable.image has no such fallback and returns null when targetGraphic is
            // not set.
            get { return targetGraphic != null ? targetGraphic as Image : GetComponent<Image>(); }
            set { targetGraphic = value; }
        }
        public bool IsInteractable() { return interactable && Host.GroupsAllowInteraction(gameObject); }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        public Graphic graphic;
        bool on = true;
        // Setting isOn raises onValueChanged when the value changes, like Unity.
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                // The checkmark is turned on and off through enabled here, unlike Unity, which
                // fades its alpha and leaves it enabled.
                if (graphic != null) graphic.enabled = value;
                onValueChanged.Invoke(value);
            }
        }
        public void SetIsOnWithoutNotify(bool value) { on = value; if (graphic != null) graphic.enabled = value; }
    }

    public class InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        // When set, it shows the field's text (like the child Text of a Unity InputField).
        public Text textComponent;
        string value = "";
        public string text
        {
            get { return value; }
            set
            {
                var v = value ?? "";
                if (this.value == v) return;
                this.value = v;
                if (textComponent != null) textComponent.text = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue = 0f;
        public float maxValue = 1f;
        float v;
        public float value
        {
            get { return v; }
            set
            {
                var nv = Mathf.Clamp(value, Math.Min(minValue, maxValue), Math.Max(minValue, maxValue));
                if (nv == v) return;
                v = nv;
                onValueChanged.Invoke(nv);
            }
        }
    }
}
