// Stand-in for Unity's engine (UnityEngine): Transform, RectTransform and RectTransformUtility. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;

        internal Transform() { }

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
        public Vector3 position
        {
            get => parentT is null ? lp : parentT.TransformPoint(lp);
            set => lp = parentT is null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT is null ? lr : parentT.rotation * lr;
            set => lr = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentT is null ? ls : Vector3.Scale(parentT.lossyScale, ls);
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p)
        {
            var q = lp + lr * Vector3.Scale(ls, p);
            return parentT is null ? q : parentT.TransformPoint(q);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var q = Quaternion.Inverse(lr) * ((parentT is null ? p : parentT.InverseTransformPoint(p)) - lp);
            return new Vector3(Div(q.x, ls.x), Div(q.y, ls.y), Div(q.z, ls.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public void Rotate(Vector3 axis, float angle) => lr = lr * Quaternion.AngleAxis(angle, axis);
        public void Rotate(Vector3 eulers) => lr = lr * Quaternion.Euler(eulers);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp) => rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public Transform root => parentT is null ? this : parentT.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public bool IsChildOf(Transform p) { for (var t = this; t is not null; t = t.parentT) if (ReferenceEquals(t, p)) return true; return false; }
        public IEnumerator GetEnumerator() { for (int i = 0; i < children.Count; i++) yield return children[i]; }

        // Each path segment names a direct child, inactive ones included.
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                if (part == "") continue;
                t = t.children.Find(c => c.go.name == part);
                if (t is null) return null;
            }
            return t;
        }

        public int GetSiblingIndex() => parentT is null ? Engine.roots.IndexOf(go) : parentT.children.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            if (parentT is not null) Move(parentT.children, this, index);
            else if (!go.isAsset) Move(Engine.roots, go, index);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        static void Move<T>(List<T> list, T item, int index)
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i < 0) return;
            list.RemoveAt(i);
            list.Insert(Math.Clamp(index, 0, list.Count), item);
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentT)) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            bool wasActive = go.activeInHierarchy;
            Detach();
            parentT = p;
            if (p is not null) p.children.Add(this);
            else if (!go.isAsset) Engine.roots.Add(go);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                var ps = p is null ? Vector3.one : p.lossyScale;
                ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            if (wasActive != go.activeInHierarchy) { if (wasActive) Engine.Deactivate(go); else Engine.Activate(go); }
        }

        internal void Detach()
        {
            var list = parentT is null ? null : parentT.children;
            if (list is not null) list.RemoveAt(list.FindIndex(x => ReferenceEquals(x, this)));
            else { int i = Engine.roots.FindIndex(x => ReferenceEquals(x, go)); if (i >= 0) Engine.roots.RemoveAt(i); }
        }

        // Swaps a GameObject's Transform for a RectTransform, keeping its place, values and children.
        internal static void Upgrade(GameObject g)
        {
            var old = g.tr;
            var rt = new RectTransform { go = g, parentT = old.parentT, children = old.children, lp = old.lp, lr = old.lr, ls = old.ls };
            foreach (var c in rt.children) c.parentT = rt;
            if (old.parentT is not null) old.parentT.children[old.parentT.children.FindIndex(x => ReferenceEquals(x, old))] = rt;
            g.components[0] = g.tr = rt;
            old.destroyed = true;
        }
    }

    // No layout maths: anchoredPosition is the local position, rect comes from sizeDelta and pivot.
    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(.5f, .5f), anchorMax = new Vector2(.5f, .5f), pivot = new Vector2(.5f, .5f), sizeDelta = new Vector2(100, 100);

        internal RectTransform() { }

        public Vector2 anchoredPosition { get => lp; set => lp = new Vector3(value.x, value.y, lp.z); }
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(sizeDelta, pivot);
            set { var d = value - offsetMin; sizeDelta -= d; anchoredPosition += Vector2.Scale(d, Vector2.one - pivot); }
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot);
            set { var d = value - offsetMax; sizeDelta += d; anchoredPosition += Vector2.Scale(d, pivot); }
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// Always reports success. Unity returns false when the screen ray misses the rectangle's
        /// plane.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(cam is null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(screenPoint));
            return true;
        }

        // The box around the rects of child and its RectTransform descendants, in root's local space.
        public static Bounds CalculateRelativeRectTransformBounds(Transform root, Transform child)
        {
            Bounds? b = null;
            foreach (var rt in child.GetComponentsInChildren<RectTransform>())
            {
                var r = rt.rect;
                foreach (var corner in new[] { r.min, new Vector2(r.xMin, r.yMax), r.max, new Vector2(r.xMax, r.yMin) })
                {
                    var p = root.InverseTransformPoint(rt.TransformPoint(corner));
                    if (b == null) b = new Bounds(p, Vector3.zero);
                    else { var x = b.Value; x.Encapsulate(p); b = x; }
                }
            }
            return b ?? new Bounds(Vector3.zero, Vector3.zero);
        }
    }
}
