// Stand-in for Unity's engine (UnityEngine): Object, GameObject, Component and Behaviour. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        internal readonly int id = ++lastId;
        internal bool destroyed;
        string objName = "";

        public string name
        {
            get => this is Component c && c.go is not null ? c.go.name : objName;
            set { if (this is Component c && c.go is not null) c.go.name = value; else objName = value; }
        }
        public int GetInstanceID() => id;
        public override string ToString() => destroyed ? "null" : $"{name} ({GetType().FullName})";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => id;

        // A destroyed Object equals null, as in Unity.
        static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || IsNull(a) && IsNull(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static T Instantiate<T>(T original) where T : Object => Cloner.Clone(original, null, true, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Cloner.Clone(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => Cloner.Clone(original, parent, worldPositionStays, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Cloner.Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Cloner.Clone(original, parent, true, position, rotation);

        public static void Destroy(Object obj, float t = 0) => Engine.QueueDestroy(obj, t);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.go;
            // Any object under a parent marks the root of its hierarchy instead. Unity applies
            // DontDestroyOnLoad only to root objects and logs a warning for the others.
            if (g is not null) g.tr.root.go.dontDestroy = true;
        }
        public static T FindObjectOfType<T>(bool includeInactive = false) where T : Object => FindObjectsOfType<T>(includeInactive).FirstOrDefault();
        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object =>
            Engine.SceneObjects(includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tr;
        internal bool activeSelfValue = true, isAsset, dontDestroy;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New GameObject") { }
        public GameObject(string name) : this(name, false) { }
        // An asset (prefab) object is outside the scene: it never receives messages.
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            components.Add(tr = new Transform { go = this });
            if (!asset) Engine.roots.Add(this);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeSelfValue && (tr.parentT is null || tr.parentT.go.activeInHierarchy);
        /// <summary>
        /// Any string is compared here, including a tag that is not defined. Unity reports an
        /// undefined tag as an error.
        /// </summary>
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool before = activeInHierarchy;
            activeSelfValue = value;
            if (before != activeInHierarchy) { if (value) Engine.Activate(this); else Engine.Deactivate(this); }
        }

        public static GameObject Find(string name)
        {
            var parts = name.Split('/');
            foreach (var g in Engine.SceneObjects(false))
            {
                var t = g.tr;
                int i = parts.Length - 1;
                for (; i >= 0 && parts[i] != "" && t is not null && t.go.name == parts[i]; i--) t = t.parentT;
                if (i < 0 || parts[i] == "" && t is null) return g;
            }
            return null;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in r.types) Require(req);
            if (Engine.IsUi(type)) Require(typeof(RectTransform));
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour b && !isAsset && activeInHierarchy) Engine.Wake(b);
            return c;
        }
        void Require(Type t)
        {
            if (t == typeof(RectTransform)) { if (tr is not RectTransform) Transform.Upgrade(this); }
            else if (t != null && !typeof(Transform).IsAssignableFrom(t) && !t.IsAbstract && GetComponent(t) is null) AddComponent(t);
        }

        public Component GetComponent(Type t) { foreach (var c in components) if (t.IsInstanceOfType(c)) return c; return null; }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(components.OfType<T>()); }
        // The object it is called on is always searched, then its descendants, inactive child branches only when asked for.
        public T GetComponentInChildren<T>(bool includeInactive = false) => SelfAndChildren<T>(includeInactive).FirstOrDefault();
        IEnumerable<T> SelfAndChildren<T>(bool includeInactive) => components.OfType<T>().Concat(tr.children.Where(c => includeInactive || c.go.activeSelf).SelectMany(c => c.go.SelfAndChildren<T>(includeInactive)));
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray();
        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (var t = tr; t is not null; t = t.parentT)
                if (includeInactive || t.go.activeInHierarchy) foreach (var c in t.go.components) if (c is T found) return found;
            return default;
        }

        // This object and its descendants, depth first; inactive branches are skipped unless asked for.
        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            for (int i = 0; i < tr.children.Count; i++) foreach (var g in tr.children[i].go.Tree(includeInactive)) yield return g;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.tr;
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.CompareTag(t);
        public Component GetComponent(Type t) => go.GetComponent(t);
        public T GetComponent<T>() => go.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => go.TryGetComponent(out component);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public void GetComponents<T>(List<T> results) => go.GetComponents(results);
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => go.GetComponentInParent<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;
        public bool enabled
        {
            get => enabledValue;
            set { if (enabledValue == value) return; enabledValue = value; if (this is MonoBehaviour b) Engine.EnabledChanged(b); }
        }
        public bool isActiveAndEnabled => enabledValue && go.activeInHierarchy;
    }
}
