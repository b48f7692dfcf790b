/*
 * Builds UI objects from code. Child makes a named GameObject, parents it when a parent is given
 * and deactivates it on request. Add puts one component on it, and every widget helper here goes
 * through Add. Text, Button, Toggle and Input add a child Text for their words, while Image and
 * Sprites fill in blank named sprites.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    // What Unity's scenes and prefabs hold, made in code: a named child with its components.
    public static class Ui
    {
        public static GameObject Child(GameObject parent, string name, bool active = true)
        {
            var go = new GameObject(name);
            // Passing false keeps the child's new local position, rotation and scale instead of
            // adjusting them to hold a world pose; a null parent leaves it at the scene root.
            if (parent != null) go.transform.SetParent(parent.transform, false);
            // Deactivated before Add attaches the component, so that component's Awake waits until
            // the object is first activated.
            if (!active) go.SetActive(false);
            return go;
        }

        public static T Add<T>(GameObject parent, string name, bool active = true) where T : Component
        {
            return Child(parent, name, active).AddComponent<T>();
        }

        public static Text Text(GameObject parent, string name, string text = "")
        {
            var t = Add<Text>(parent, name);
            t.text = text;
            return t;
        }

        public static Image Image(GameObject parent, string name, bool active = true)
        {
            var i = Add<Image>(parent, name, active);
            i.sprite = Sprite(name);
            return i;
        }

        // A button with an image and, when given, a label child named "Text".
        public static Button Button(GameObject parent, string name, string label = null, bool active = true)
        {
            var b = Add<Button>(parent, name, active);
            // Setting image also makes this Image the button's target graphic for its color tints.
            b.image = b.gameObject.AddComponent<Image>();
            if (label != null) Text(b.gameObject, "Text", label);
            return b;
        }

        public static Toggle Toggle(GameObject parent, string name, string label = null, bool isOn = false)
        {
            var t = Add<Toggle>(parent, name);
            t.isOn = isOn;
            if (label != null) Text(t.gameObject, "Label", label);
            return t;
        }

        public static InputField Input(GameObject parent, string name)
        {
            var f = Add<InputField>(parent, name);
            f.textComponent = Text(f.gameObject, "Text");
            return f;
        }

        // Art is a blank placeholder: a sprite with a name.
        public static Sprite Sprite(string name) { return UnityEngine.Sprite.Blank(name); }

        public static Sprite[] Sprites(string prefix, int count)
        {
            var s = new Sprite[count];
            // Names count from 1: Sprites("chip", 3) gives chip1, chip2 and chip3, and a count of
            // 0 gives an empty array.
            for (int i = 0; i < count; i++) s[i] = Sprite(prefix + (i + 1));
            return s;
        }
    }
}
