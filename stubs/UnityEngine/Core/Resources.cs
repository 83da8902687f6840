// Stand-in for Unity's engine (UnityEngine): Resources (prefab/asset JSON loader), Instantiate cloning, ScriptableObject, TextAsset, AsyncOperation, SceneManager. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Loader;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        /// <summary>
        /// Only constructs the object, while Unity's CreateInstance also runs the new
        /// ScriptableObject's Awake and OnEnable. This stub calls neither, so any setup done in
        /// those messages is missing.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) => this.text = text;
        public string text { get; }
        /// <summary>
        /// Gives the UTF-8 encoding of the text, while Unity's TextAsset.bytes gives the file's raw
        /// bytes. The text was read with File.ReadAllText, so a binary file's bytes will not come
        /// back unchanged here.
        /// </summary>
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
        public override string ToString() => text;
    }

    // Loads finish at once here.
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone => true;
        public float progress => 1;
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    /// <summary>
    /// Reads &lt;AppContext.BaseDirectory&gt;/Resources/&lt;path&gt;.json (a prefab, or an asset {"type":...,fields}); a TextAsset is the
    /// text of &lt;path&gt;.&lt;any extension&gt;; other asset types with no file are blank placeholders named after the path.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
        static Dictionary<string, List<string>> files;
        static Dictionary<string, Type> types;
        static int typeAssemblies;

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            if (cache.TryGetValue((Key(path), type), out var hit)) return hit;
            var json = FindFile(path, ".json");
            Object r;
            if (type == typeof(GameObject)) r = json == null ? null : Prefab(path, json);
            else if (typeof(Component).IsAssignableFrom(type)) r = Load<GameObject>(path)?.GetComponent(type);
            else if (type == typeof(TextAsset)) { var f = FindFile(path, null); r = f == null ? null : new TextAsset(File.ReadAllText(f)) { name = Path.GetFileName(path) }; }
            else if (json != null && JToken.Parse(File.ReadAllText(json)) is JObject o && o["type"] != null) r = Asset(path, json, type);
            else if (type == typeof(Object)) r = json != null ? Load<GameObject>(path) : Load<TextAsset>(path);
            else if (typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract) r = null;
            else r = (Object)Activator.CreateInstance(type, true);
            if (r is not null && r.name == "") r.name = Path.GetFileName(path);
            return cache[(Key(path), type)] = r;
        }
        static string Key(string path) => path.Replace('\\', '/').ToLowerInvariant();
        /// <summary>
        /// The asset is loaded on the calling thread before the request is returned, so asset is
        /// set at once. Unity loads it in the background and fills asset only when the request
        /// completes.
        /// </summary>
        public static ResourceRequest LoadAsync(string path, Type type) => new ResourceRequest { asset = Load(path, type) };
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        /// <summary>
        /// Frees nothing: the cache keeps every loaded asset, and null results, for the whole run.
        /// Unity unloads assets that nothing references any more.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();

        // Resources paths are case-insensitive, as in Unity.
        static string FindFile(string path, string ext)
        {
            if (files == null)
            {
                files = new Dictionary<string, List<string>>();
                var dir = Path.Combine(AppContext.BaseDirectory, "Resources");
                if (Directory.Exists(dir))
                    foreach (var f in Directory.EnumerateFiles(dir, "*", SearchOption.AllDirectories))
                    {
                        var key = Path.ChangeExtension(Path.GetRelativePath(dir, f), null).Replace('\\', '/').ToLowerInvariant();
                        if (!files.TryGetValue(key, out var list)) files[key] = list = new List<string>();
                        list.Add(f);
                    }
            }
            return files.TryGetValue(Key(path), out var l) ? l.FirstOrDefault(f => ext == null || f.EndsWith(ext, StringComparison.OrdinalIgnoreCase)) : null;
        }

        // A component or asset type by simple or full name, from the stand-ins and the assemblies built on them (in this load context).
        internal static Type TypeByName(string name)
        {
            if (name == null) return null;
            var asms = AppDomain.CurrentDomain.GetAssemblies();
            if (types == null || !types.ContainsKey(name) && asms.Length != typeAssemblies)
            {
                typeAssemblies = asms.Length;
                types = new Dictionary<string, Type>();
                var stubs = typeof(Object).Assembly;
                var context = AssemblyLoadContext.GetLoadContext(stubs);
                foreach (var a in asms.Where(a => a == stubs || !a.IsDynamic && AssemblyLoadContext.GetLoadContext(a) == context && a.GetReferencedAssemblies().Any(n => n.Name == stubs.GetName().Name)))
                {
                    Type[] ts;
                    try { ts = a.GetTypes(); } catch (ReflectionTypeLoadException e) { ts = e.Types.Where(t => t != null).ToArray(); }
                    foreach (var t in ts)
                    {
                        types[t.FullName.Replace('+', '.')] = t;
                        if (!types.TryGetValue(t.Name, out var o) || Rank(t) < Rank(o)) types[t.Name] = t;
                    }
                }
            }
            return types.TryGetValue(name, out var r) ? r : null;
        }
        static int Rank(Type t) => (typeof(Object).IsAssignableFrom(t) ? 0 : 2) + (t.Namespace == null ? 0 : 1);

        static Object Asset(string path, string file, Type want)
        {
            var j = JObject.Parse(File.ReadAllText(file));
            var t = TypeByName((string)j["type"]) ?? want;
            if (!want.IsAssignableFrom(t) || t.IsAbstract) return null;
            var a = typeof(ScriptableObject).IsAssignableFrom(t) ? ScriptableObject.CreateInstance(t) : (Object)Activator.CreateInstance(t, true);
            a.name = Path.GetFileName(path);
            cache[(Key(path), want)] = a;
            SetMembers(a, j, null, true);
            return a;
        }

        static GameObject Prefab(string path, string file)
        {
            var todo = new List<(object, JObject)>();
            var root = Build(JObject.Parse(File.ReadAllText(file)), null, todo, Path.GetFileName(path));
            cache[(Key(path), typeof(GameObject))] = root;
            foreach (var (target, entry) in todo) SetMembers(target, entry, root, true);
            return root;
        }

        // {"name","active","tag","layer","components":[{"type":...,members}],"children":[...]}; members are set once the whole tree exists.
        static GameObject Build(JObject j, Transform parent, List<(object, JObject)> todo, string defaultName)
        {
            var g = new GameObject((string)j["name"] ?? defaultName, true);
            if (j["tag"] != null) g.tag = (string)j["tag"];
            if (j["layer"] != null) g.layer = (int)j["layer"];
            var entries = (j["components"] as JArray)?.OfType<JObject>().ToList() ?? new List<JObject>();
            var ts = entries.Select(e => TypeByName((string)e["type"])).ToList();
            if (parent is RectTransform || ts.Any(t => t == typeof(RectTransform) || t == typeof(CanvasGroup))) Transform.Upgrade(g);
            if (parent is not null) { g.tr.parentT = parent; parent.children.Add(g.tr); }
            var claimed = new HashSet<Component>(ReferenceEqualityComparer.Instance);
            for (int i = 0; i < entries.Count; i++)
            {
                var t = ts[i];
                if (t == null || !typeof(Component).IsAssignableFrom(t)) { Debug.LogWarning($"Resources: unknown component type '{entries[i]["type"]}' in {g.name}"); continue; }
                var c = typeof(Transform).IsAssignableFrom(t) ? g.tr
                    : g.components.FirstOrDefault(x => x.GetType() == t && x is not Transform && !claimed.Contains(x)) ?? g.AddComponent(t);
                claimed.Add(c);
                todo.Add((c, entries[i]));
            }
            g.activeSelfValue = (bool?)j["active"] ?? true;
            foreach (var child in (j["children"] as JArray)?.OfType<JObject>() ?? Enumerable.Empty<JObject>()) Build(child, g.tr, todo, "GameObject");
            return g;
        }

        // Fields (any access) or settable properties, by name; values converted to the member's type.
        static void SetMembers(object target, JObject j, GameObject root, bool top)
        {
            foreach (var p in j.Properties())
            {
                if (top && p.Name == "type") continue;
                var (type, get, set) = Member(target.GetType(), p.Name);
                if (set == null) { Debug.LogWarning($"Resources: {target.GetType().Name} has no member '{p.Name}'"); continue; }
                set(target, Convert(p.Value, type, root, get(target)));
            }
        }

        static (Type, Func<object, object>, Action<object, object>) Member(Type t, string name)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (; t != null; t = t.BaseType)
            {
                var f = t.GetField(name, all);
                if (f != null) return (f.FieldType, f.GetValue, f.SetValue);
                var p = t.GetProperty(name, all);
                if (p != null && p.SetMethod != null) return (p.PropertyType, p.GetValue, p.SetValue);
            }
            return (null, null, null);
        }

        static object Convert(JToken tok, Type t, GameObject root, object existing)
        {
            if (tok.Type == JTokenType.Null) return null;
            if (typeof(Object).IsAssignableFrom(t)) return tok.Type == JTokenType.String ? Reference((string)tok, t, root) : null;
            var element = t.IsArray ? t.GetElementType() : Cloner.IsList(t) ? t.GetGenericArguments()[0] : null;
            if (tok is JArray a && element != null)
            {
                var items = a.Select(x => Convert(x, element, root, null)).ToList();
                IList list = t.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < items.Count; i++) { if (t.IsArray) list[i] = items[i]; else list.Add(items[i]); }
                return list;
            }
            if (tok is JObject o && t != typeof(object) && !typeof(IDictionary).IsAssignableFrom(t))
            {
                var inst = existing ?? Cloner.New(t);
                SetMembers(inst, o, root, false);
                return inst;
            }
            return tok.ToObject(t);
        }

        // "#Path/To/Child" = an object of this prefab ("#" = its root); "@path" = another asset. Typed by the member.
        static Object Reference(string s, Type t, GameObject root)
        {
            GameObject g;
            if (s.StartsWith("#"))
            {
                g = root is null ? null : s.Length == 1 ? root : root.tr.Find(s.Substring(1))?.go;
                if (g is null) Debug.LogWarning($"Resources: no object '{s}' in prefab {root?.name}");
            }
            else if (s.StartsWith("@"))
            {
                var path = s.Substring(1);
                if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t)) return Load(path, t);
                g = Load<GameObject>(path);
            }
            else { Debug.LogWarning($"Resources: '{s}' is neither a #child nor an @asset reference"); return null; }
            return g is null ? null : t.IsAssignableFrom(typeof(GameObject)) ? g : g.GetComponent(t);
        }
    }

    // Instantiate: copies what Unity serializes and remaps references inside the cloned hierarchy.
    internal static class Cloner
    {
        static readonly Assembly stubs = typeof(Object).Assembly;
        static readonly HashSet<Type> skip = new HashSet<Type> { typeof(object), typeof(ValueType), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        internal static T Clone<T>(T original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation) where T : Object
        {
            if (original is null) throw new ArgumentException("Instantiate: the original object is null");
            var source = original as GameObject ?? (original as Component)?.go;
            if (source is null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                Copy(original, copy, null, 0);
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var g = Tree(source, map);
            foreach (var kv in map) if (kv.Key is Component c && c is not Transform) Copy(c, kv.Value, map, 0);
            foreach (var o in map.Values) if (o is GameObject x) x.isAsset = false;
            g.name = source.name + "(Clone)";
            if (parent is not null) { g.tr.parentT = parent; parent.children.Add(g.tr); }
            else Engine.roots.Add(g);
            if (position != null) { g.tr.position = position.Value; g.tr.rotation = rotation.Value; }
            else if (worldStays) { g.tr.position = source.tr.position; g.tr.rotation = source.tr.rotation; }
            if (g.activeInHierarchy) Engine.Activate(g);
            return (T)map[original];
        }

        static GameObject Tree(GameObject s, Dictionary<Object, Object> map)
        {
            var g = new GameObject(s.name, true) { tag = s.tag, layer = s.layer, activeSelfValue = s.activeSelfValue };
            if (s.tr is RectTransform) { Transform.Upgrade(g); Copy(s.tr, g.tr, map, 0); }
            g.tr.lp = s.tr.lp;
            g.tr.lr = s.tr.lr;
            g.tr.ls = s.tr.ls;
            map[s] = g;
            map[s.tr] = g.tr;
            foreach (var c in s.components)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g;
                if (c is Behaviour b) ((Behaviour)n).enabledValue = b.enabledValue;
                g.components.Add(n);
                map[c] = n;
            }
            foreach (var child in s.tr.children)
            {
                var cg = Tree(child.go, map);
                cg.tr.parentT = g.tr;
                g.tr.children.Add(cg.tr);
            }
            return g;
        }

        // Game classes: public or [SerializeField] fields of serializable types. Stand-in classes: all their state but delegates.
        internal static void Copy(object s, object d, Dictionary<Object, Object> map, int depth)
        {
            for (var t = s.GetType(); t != null && !skip.Contains(t); t = t.BaseType)
            {
                bool stub = t.Assembly == stubs;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (stub || f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType, stub))
                        f.SetValue(d, Value(f.GetValue(s), map, depth));
            }
        }

        internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static bool Serializable(Type t, bool stub)
        {
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            var element = t.IsArray ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null;
            if (stub) return element == null || !typeof(Delegate).IsAssignableFrom(element);
            if (element != null) return !element.IsArray && !IsList(element) && Serializable(element, false);
            if (t.IsValueType && t.Assembly == stubs) return true;
            return (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsAbstract && t.Assembly != typeof(object).Assembly;
        }

        static object Value(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map != null && map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Value(a.GetValue(i), map, depth), i);
                    return arr;
                case IList l when IsList(v.GetType()):
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) list.Add(Value(x, map, depth));
                    return list;
                case IDictionary dict:
                    var dc = (IDictionary)Activator.CreateInstance(v.GetType());
                    foreach (DictionaryEntry e in dict) dc[e.Key] = e.Value;
                    return dc;
            }
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || t.IsValueType && t.Assembly == stubs) return v;
            if (depth >= 10) return t.IsValueType ? v : null;
            var c = t.IsValueType ? v : New(t);
            Copy(v, c, map, depth + 1);
            return c;
        }

        // Like Unity's serializer: the parameterless constructor when there is one, else a blank object.
        internal static object New(Type t) => t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
            ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public bool isLoaded => true;
        public GameObject[] GetRootGameObjects() => Engine.roots.Where(g => !g.dontDestroy).ToArray();
    }

    // Scenes have no content here: loading one (at the end of the frame) destroys every root object not kept by DontDestroyOnLoad.
    public static class SceneManager
    {
        internal static string activeName = "Main";
        public static Scene GetActiveScene() => new Scene { name = activeName };
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
        /// <summary>
        /// The returned operation already reports isDone and a progress of 1 before the scene
        /// changes at the end of the frame. In Unity these stay false and below 1 until the load
        /// has finished.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) { LoadScene(sceneName); return new AsyncOperation(); }
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        internal static void Loaded() => sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
    }

    public enum LoadSceneMode { Single, Additive }
}
