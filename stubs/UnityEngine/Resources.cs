// Stand-in for the Unity engine: Resources.Load of text assets, views (prefab files) and placeholder art.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> _cache = new Dictionary<(string, Type), Object>();
        static Dictionary<string, Type> _types;
        internal static void ClearCache() => _cache.Clear();
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>
        /// Only GameObject, TextAsset, Sprite, Texture and AudioClip are handled, so asking for a
        /// component type gives null here, unlike Unity, which returns that component from the root
        /// of the loaded prefab.
        /// </summary>
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            var key = (path, systemTypeInstance);
            if (_cache.TryGetValue(key, out var hit) && hit) return hit;
            Object o = LoadUncached(path, systemTypeInstance);
            // Sprites, textures and audio clips are named by their whole path here, while Unity
            // gives a loaded asset its own asset name.
            if (o != null) { o.name = o is GameObject || o is TextAsset ? Path.GetFileName(path) : path; _cache[key] = o; }
            return o;
        }
        static Object LoadUncached(string path, Type type)
        {
            string file = Path.Combine(Root, path);
            if (type == typeof(GameObject)) return File.Exists(file + ".prefab") ? LoadView(file + ".prefab") : null;
            if (type == typeof(TextAsset)) return File.Exists(file + ".txt") ? new TextAsset(File.ReadAllBytes(file + ".txt")) : null;
            // art is not here: a blank placeholder whenever asked
            if (type == typeof(Sprite)) return new Sprite();
            if (type == typeof(Texture)) return new Texture2D(2, 2);
            if (type == typeof(AudioClip)) return new AudioClip();
            return null;
        }

        #region views
        // a view file: one object a line, "path [active=false] Component key=value ... Component ...", root is ".";
        // key=@path sets a reference to the object at that path of the same view, once the whole view is built
        static GameObject LoadView(string file)
        {
            bool was = Engine.LoadingAsset;
            Engine.LoadingAsset = true;
            try
            {
                var root = new GameObject(Path.GetFileNameWithoutExtension(file));
                var refs = new List<Action>();
                int n = 0;
                foreach (var raw in File.ReadAllLines(file))
                {
                    n++;
                    var line = raw.Trim();
                    if (line.Length == 0 || line.StartsWith("#")) continue;
                    var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    var go = words[0] == "." ? root : Child(root, words[0]);
                    object target = go;
                    for (int i = 1; i < words.Length; i++)
                    {
                        string w = words[i];
                        int eq = w.IndexOf('=');
                        if (eq > 0)
                        {
                            string k = w.Substring(0, eq), v = w.Substring(eq + 1);
                            if (target is GameObject g && k == "active") g._activeSelf = bool.Parse(v);
                            else if (v.StartsWith("@")) { object t0 = target; int n0 = n; refs.Add(() => SetMember(t0, k, v.Substring(1), file, n0, root)); }
                            else SetMember(target, k, v, file, n);
                            continue;
                        }
                        var type = FindType(w);
                        if (type == null) { Debug.LogError($"{file}:{n}: no component type '{w}'"); target = null; continue; }
                        target = go.GetComponent(type) is Component have && (have is Transform) ? have : go.AddComponent(type);
                    }
                }
                foreach (var r in refs) r();
                return root;
            }
            finally { Engine.LoadingAsset = was; }
        }
        static GameObject Child(GameObject root, string path)
        {
            var t = root.transform;
            foreach (var part in path.Split('/'))
            {
                if (part.Length == 0 || part == ".") continue;
                var next = t._children.FirstOrDefault(c => c.name == part);
                if (next == null)
                {
                    var go = new GameObject(part, false, t is RectTransform);
                    go.transform._parent = t; t._children.Add(go.transform);
                    next = go.transform;
                }
                t = next;
            }
            return t.gameObject;
        }
        internal static Type FindType(string name)
        {
            if (_types == null)
            {
                _types = new Dictionary<string, Type>();
                var asms = new List<Assembly> { typeof(Object).Assembly };
                try { asms.Add(Assembly.Load("Game")); } catch (Exception) { }
                asms.AddRange(AppDomain.CurrentDomain.GetAssemblies());
                foreach (var a in asms.Distinct())
                {
                    Type[] ts;
                    try { ts = a.GetTypes(); } catch (ReflectionTypeLoadException e) { ts = e.Types.Where(t => t != null).ToArray(); }
                    foreach (var t in ts)
                        if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !_types.ContainsKey(t.Name)) _types[t.Name] = t;
                }
            }
            return _types.TryGetValue(name, out var r) ? r : null;
        }
        static void SetMember(object target, string key, string value, string file, int line, GameObject refRoot = null)
        {
            if (target == null) return;
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                const BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                var p = t.GetProperty(key, f);
                if (p != null && p.CanWrite) { p.SetValue(target, refRoot != null ? Ref(refRoot, value, p.PropertyType) : Parse(value, p.PropertyType)); return; }
                var fi = t.GetField(key, f);
                if (fi != null) { fi.SetValue(target, refRoot != null ? Ref(refRoot, value, fi.FieldType) : Parse(value, fi.FieldType)); return; }
            }
            Debug.LogError($"{file}:{line}: {target.GetType().Name} has no member '{key}'");
        }
        // the object at a path of the view: the GameObject itself, or its component of the member's type
        static object Ref(GameObject root, string path, Type t)
        {
            var go = path == "." ? root : root.transform.Find(path)?.gameObject;
            return go == null || t == typeof(GameObject) ? go : go.GetComponent(t);
        }
        static object Parse(string v, Type t)
        {
            var inv = CultureInfo.InvariantCulture;
            if (t == typeof(string)) return v;
            if (t == typeof(int)) return int.Parse(v, inv);
            if (t == typeof(float)) return float.Parse(v, inv);
            if (t == typeof(bool)) return bool.Parse(v);
            if (t.IsEnum) return Enum.Parse(t, v);
            var a = v.Split('|').Select(x => float.Parse(x, inv)).ToArray(); // Vector3 as x|y|z
            return new Vector3(a[0], a[1], a[2]);
        }
        #endregion
    }
}
