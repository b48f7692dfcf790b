// Stand-in for the Unity engine (not Unity): Transform hierarchy with plain stored values (no rotation/scale composition).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [System.NonSerialized] internal Transform parentField;
        [System.NonSerialized] internal List<Transform> children = new List<Transform>();
        Vector3 localEuler;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get { return parentField == null ? localPosition : parentField.position + localPosition; }
            set { localPosition = parentField == null ? value : value - parentField.position; }
        }
        public Vector3 localEulerAngles
        {
            get { return Normalize(localEuler); }
            set { localEuler = value; }
        }
        public Vector3 eulerAngles
        {
            get { return Normalize(parentField == null ? localEuler : parentField.eulerAngles + localEuler); }
            set { localEuler = parentField == null ? value : value - parentField.eulerAngles; }
        }
        public Quaternion localRotation
        {
            get { return Quaternion.Euler(localEuler); }
            set { localEuler = value.eulerAngles; }
        }
        public Quaternion rotation
        {
            get { return Quaternion.Euler(eulerAngles); }
            set { eulerAngles = value.eulerAngles; }
        }

        static float Norm(float a) { a %= 360f; return a < 0 ? a + 360f : a; }
        static Vector3 Normalize(Vector3 v) { return new Vector3(Norm(v.x), Norm(v.y), Norm(v.z)); }

        public Transform parent
        {
            get { return parentField; }
            set { SetParent(value, true); }
        }
        public Transform root
        {
            get { var t = this; while (t.parentField != null) t = t.parentField; return t; }
        }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays) { Host.Reparent(this, p, worldPositionStays); }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        // Direct children by name, "a/b" walks a path; inactive children included.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                Transform next = null;
                foreach (var c in t.children) if (c.gameObject.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        /// <summary>
        /// Adds to localPosition without turning the step by the object's rotation, unlike Unity,
        /// which by default moves along the object's own axes.
        /// </summary>
        public void Translate(Vector3 translation) { localPosition += translation; }
        public void Translate(float x, float y, float z) { localPosition += new Vector3(x, y, z); }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 offsetMin;
        public Vector2 offsetMax;
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition
        {
            // Plain localPosition x and y, unlike Unity, where anchoredPosition is measured from
            // the anchors to the pivot.
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
