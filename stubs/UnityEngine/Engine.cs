// Stand-in for the Unity engine: the frame loop, life cycle, cloning, physics and input the host drives.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> AllObjects = new List<GameObject>();
        internal static bool LoadingAsset;
        static readonly List<Object> _destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<float, Object>> _destroyLater = new List<KeyValuePair<float, Object>>();
        static int _pendingScene = -1;

        /// <summary>SceneManager.LoadScene(index) asks the host to build scene index through this.</summary>
        public static Action<int> LoadSceneHandler;
        /// <summary>Exceptions thrown by game messages (logged and swallowed, as Unity does).</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        public static List<GameObject> Roots => AllObjects.Where(g => !g._destroyed && g.transform._parent == null).ToList();
        internal static int RootIndex(GameObject go) => Roots.IndexOf(go);

        #region frame
        public static void Frame()
        {
            Time.Advance();
            if (_pendingScene >= 0) { int s = _pendingScene; _pendingScene = -1; DoLoadScene(s); }
            foreach (var mb in Behaviours())
                if (!mb._started && mb._awoken && mb.isActiveAndEnabled) { mb._started = true; Send(mb, "Start"); }
            // as in Unity, no fixed step (nor the physics step with it) runs while the game is paused (timeScale 0)
            if (Time.timeScale > 0) foreach (var mb in Behaviours()) if (mb._started && mb.isActiveAndEnabled) Send(mb, "FixedUpdate");
            // Unity runs FixedUpdate and the physics step at the fixed timestep, so zero or
            // several times in one frame; here each frame with a positive time scale gets exactly
            // one FixedUpdate pass and one physics step.
            if (Time.timeScale > 0) Physics.Step();
            foreach (var mb in Behaviours()) if (mb._started && mb.isActiveAndEnabled) Send(mb, "Update");
            foreach (var a in Components<Animation>()) if (a.isActiveAndEnabled) a.Step(Time.deltaTime);
            foreach (var mb in Behaviours()) if (mb._started && mb.isActiveAndEnabled) Send(mb, "LateUpdate");
            foreach (var p in _destroyLater.ToArray())
                if (p.Key <= Time.time) { _destroyLater.Remove(p); Destroy(p.Value, false); }
            FlushDestroyed();
        }

        internal static IEnumerable<MonoBehaviour> Behaviours() => Components<MonoBehaviour>();
        internal static List<T> Components<T>() where T : Component
        {
            var list = new List<T>();
            foreach (var go in AllObjects.ToArray())
                if (!go._destroyed) foreach (var c in go._components) if (c is T t) list.Add(t);
            return list.Where(c => !c._destroyed).ToList();
        }

        public static void Reset()
        {
            foreach (var go in AllObjects) { go._destroyed = true; foreach (var c in go._components) c._destroyed = true; }
            AllObjects.Clear(); _destroyQueue.Clear(); _destroyLater.Clear(); Physics.ResetState(); Errors.Clear();
            _pendingScene = -1; LoadingAsset = false;
            Time.ResetTime(); Random.InitState(12345);
            PlayerPrefs.Reload(); Resources.ClearCache(); AndroidJavaObject.Calls.Clear();
            RenderTexture.active = null; SceneManagement.SceneManager._active = 0;
        }
        #endregion

        #region messages
        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (_methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod);
            return _methods[(type, name)] = m;
        }
        internal static bool Send(MonoBehaviour mb, string name, object arg = null)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m == null) return false;
            Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { arg });
            return true;
        }
        internal static void Call(object target, MethodInfo m, object[] args)
        {
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e)
            {
                Errors.Add(e.InnerException);
                Debug.LogException(e.InnerException);
            }
        }

        static void Awake(MonoBehaviour mb) { mb._awoken = true; Send(mb, "Awake"); }
        static void Enable(MonoBehaviour mb) { mb._onEnabled = true; Send(mb, "OnEnable"); }
        static void Disable(MonoBehaviour mb) { if (!mb._onEnabled) return; mb._onEnabled = false; Send(mb, "OnDisable"); }

        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb) || !c._go.activeInHierarchy) return;
            Awake(mb);
            if (mb._enabled && !mb._destroyed && !mb._onEnabled && mb._go.activeInHierarchy) Enable(mb);
        }
        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || b._go == null || !b._go._inScene || !b._go.activeInHierarchy) return;
            if (mb._enabled) { if (!mb._awoken) Awake(mb); if (!mb._onEnabled) Enable(mb); }
            else Disable(mb);
        }
        internal static void Reparented(GameObject go, bool was) => ActiveChanged(go, was);
        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now || !go._inScene) return;
            foreach (var x in Subtree(go, true).ToList())
                foreach (var mb in x._components.OfType<MonoBehaviour>().ToArray())
                {
                    if (mb._destroyed || x.activeInHierarchy != now) continue;
                    if (now) { if (!mb._awoken) Awake(mb); if (mb._enabled && !mb._onEnabled && x.activeInHierarchy) Enable(mb); }
                    else Disable(mb);
                }
        }
        // go and its descendants; onlySelfActive: skip inactive branches below go
        static IEnumerable<GameObject> Subtree(GameObject go, bool onlySelfActive)
        {
            yield return go;
            foreach (var ch in go.transform._children.ToArray())
                if (!onlySelfActive || ch._go._activeSelf)
                    foreach (var d in Subtree(ch._go, onlySelfActive)) yield return d;
        }
        #endregion

        #region destroy / scenes
        internal static void Destroy(Object obj, bool immediate)
        {
            if (obj is null || obj._destroyed) return;
            bool scene = obj is GameObject g ? g._inScene : obj is Component c && c._go != null && c._go._inScene;
            if (immediate || !scene) DestroyNow(obj);
            else if (!_destroyQueue.Contains(obj)) _destroyQueue.Add(obj);
        }
        internal static void DestroyLater(Object obj, float t) => _destroyLater.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
        static void FlushDestroyed()
        {
            while (_destroyQueue.Count > 0)
            {
                var o = _destroyQueue[0]; _destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
        }
        /// <summary>
        /// A Transform given on its own falls through every branch below and stays as it is; Unity
        /// refuses it too, but logs an error.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj._destroyed) return;
            if (obj is GameObject go)
            {
                var all = Subtree(go, false).ToList();
                var mbs = all.SelectMany(x => x._components.OfType<MonoBehaviour>()).ToList();
                foreach (var mb in mbs) Disable(mb);
                foreach (var mb in mbs) if (mb._awoken && !mb._destroyed) Send(mb, "OnDestroy");
                foreach (var x in all)
                {
                    x._destroyed = true;
                    foreach (var c in x._components) c._destroyed = true;
                    AllObjects.Remove(x);
                }
                go.transform._parent?._children.Remove(go.transform);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb) { Disable(mb); if (mb._awoken) Send(mb, "OnDestroy"); }
                c._destroyed = true;
                c._go?._components.Remove(c);
            }
            else if (!(obj is Component)) obj._destroyed = true;
        }
        internal static void LoadScene(int index) => _pendingScene = index;
        static void DoLoadScene(int index)
        {
            foreach (var r in Roots) if (!r._keep) DestroyNow(r);
            Physics.ResetState();
            SceneManagement.SceneManager._active = index;
            LoadSceneHandler?.Invoke(index);
        }
        #endregion

        #region instantiate
        internal static Object Clone(Object original, Transform parent)
        {
            // Unity also instantiates a Component, cloning its whole GameObject and returning the
            // matching copied component, and other kinds of Object; here anything but a GameObject
            // throws this message.
            if (!(original is GameObject src)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component, Component)>();
            var root = CloneTree(src, map, pairs);
            foreach (var (a, b) in pairs) CopyFields(a, b, map);
            root.name = src.name + "(Clone)";
            if (parent != null) { root.transform._parent = parent; parent._children.Add(root.transform); }
            foreach (var go in Subtree(root, true).ToList())
                if (go.activeInHierarchy)
                    foreach (var c in go._components.ToArray()) if (!c._destroyed) ComponentAdded(c);
            return map[original];
        }
        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name, true, src.transform is RectTransform);
            go._activeSelf = src._activeSelf; go.tag = src.tag; go.layer = src.layer;
            map[src] = go; map[src.transform] = go.transform;
            var t = go.transform;
            t._lpos = src.transform._lpos; t._lrot = src.transform._lrot; t._lscale = src.transform._lscale;
            if (t is RectTransform) pairs.Add((src.transform, t));
            foreach (var c in src._components.Skip(1))
            {
                if (c._destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n._go = go; go._components.Add(n);
                map[c] = n; pairs.Add((c, n));
            }
            foreach (var ch in src.transform._children)
            {
                var cg = CloneTree(ch._go, map, pairs);
                cg.transform._parent = t; t._children.Add(cg.transform);
            }
            return go;
        }
        static readonly HashSet<Type> _engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(MonoBehaviour), typeof(Transform) };
        /// <summary>
        /// Unity's clone copies only serialized fields (public or SerializeField, and not static,
        /// readonly or NonSerialized); this copies every instance field that is not readonly,
        /// private unserialized ones included, so a clone can carry state that Unity would leave at
        /// its default.
        /// </summary>
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                if (_engineBases.Contains(t)) continue;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && CopyValue(f.GetValue(from), map, out var v)) f.SetValue(to, v);
            }
        }
        // Unity copies serialized data: values, object references (remapped into the clone), arrays and
        // lists of them, [Serializable] classes. Anything else keeps the fresh instance's own value.
        static bool CopyValue(object v, Dictionary<Object, Object> map, out object result)
        {
            result = v;
            switch (v)
            {
                case null: return true;
                case Object o: result = map.TryGetValue(o, out var m) ? m : o; return true;
                case string _: return true;
                case Delegate _: return false;
                case Events.UnityEventBase e: result = Activator.CreateInstance(e.GetType()); return true;
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) { CopyValue(a.GetValue(i), map, out var x); na.SetValue(x, i); }
                    result = na; return true;
                case System.Collections.IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var nl = (System.Collections.IList)Activator.CreateInstance(v.GetType());
                    foreach (var item in l) { CopyValue(item, map, out var x); nl.Add(x); }
                    result = nl; return true;
            }
            var type = v.GetType();
            if (type.IsValueType) return true;
            if (type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null && type.Namespace?.StartsWith("System") != true)
            {
                var n = Activator.CreateInstance(type);
                CopyFields(v, n, map);
                result = n; return true;
            }
            return false;
        }
        #endregion

        #region input
        public static bool Click(GameObject go)
        {
            if (!Reaches(go)) return false;
            var data = new PointerEventData();
            foreach (var h in Handlers<IPointerDownHandler>(go)) Guard(() => h.OnPointerDown(data));
            foreach (var h in Handlers<IPointerUpHandler>(go)) Guard(() => h.OnPointerUp(data));
            foreach (var h in Handlers<IPointerClickHandler>(go)) Guard(() => h.OnPointerClick(data));
            return true;
        }
        public static bool PointerDown(GameObject go)
        {
            if (!Reaches(go)) return false;
            foreach (var h in Handlers<IPointerDownHandler>(go)) Guard(() => h.OnPointerDown(new PointerEventData()));
            return true;
        }
        public static bool PointerUp(GameObject go)
        {
            if (!Reaches(go)) return false;
            foreach (var h in Handlers<IPointerUpHandler>(go)) Guard(() => h.OnPointerUp(new PointerEventData()));
            return true;
        }
        // like Unity's event system: an exception in a handler is logged and the game goes on
        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Errors.Add(e); Debug.LogException(e); }
        }
        // every enabled handler of the nearest object at or above go that has one, as Unity's event bubbling does
        static List<T> Handlers<T>(GameObject go) where T : class
        {
            for (var t = go.transform; t != null; t = t._parent)
            {
                var list = t._go._components.ToArray().Where(c => c is T && !c._destroyed && (!(c is Behaviour b) || b.enabled)).Cast<T>().ToList();
                if (list.Count > 0) return list;
            }
            return new List<T>();
        }
        static bool Reaches(GameObject go)
        {
            if (!go || !go.activeInHierarchy) return false;
            var systems = Components<EventSystem>();
            // With no EventSystem in the scene, Unity's UI gets no pointer events at all; here
            // taps still reach the UI then, and only an EventSystem that exists but is disabled or
            // inactive stops them.
            if (systems.Count > 0 && !systems.Any(e => e.isActiveAndEnabled)) return false;
            if (!BlocksRaycasts(go) || Covered(go)) return false;
            // In Unity a non-interactable Selectable only ignores the event in its own handlers,
            // and other handlers on the object still run; here it stops the whole tap.
            var s = Handlers<Selectable>(go).FirstOrDefault();
            return s == null || s.IsInteractable();
        }
        static bool BlocksRaycasts(GameObject go)
        {
            for (var t = go.transform; t != null; t = t._parent)
            {
                var g = t._go.GetComponent<CanvasGroup>();
                if (g != null && g.enabled && !g.blocksRaycasts) return false;
            }
            return true;
        }
        // as Unity's raycast gives a tap to the topmost raycast target under the finger: go is hidden by a
        // screen-covering graphic drawn after it that is not go or one of its parents and blocks raycasts
        public static bool Covered(GameObject go)
        {
            var drawn = Roots.SelectMany(r => Subtree(r, true)).Where(g => g.activeInHierarchy).OrderBy(SortingOrder).ToList();
            // Only graphics flagged as covering the screen count, so a smaller overlay that
            // Unity's raycast would hit first does not hide go.
            return drawn.Skip(drawn.IndexOf(go) + 1).Any(g => !go.transform.IsChildOf(g.transform) && BlocksRaycasts(g)
                && g._components.Any(c => c is Graphic x && x.coversScreen && x.enabled && !x._destroyed));
        }
        // draw order: by the sorting order of the nearest canvas that overrides it (0 elsewhere), then
        // parents before children and siblings in order
        public static int SortingOrder(GameObject go)
        {
            for (var t = go.transform; t != null; t = t._parent)
            {
                var c = t._go.GetComponent<Canvas>();
                if (c != null && c.overrideSorting) return c.sortingOrder;
            }
            return 0;
        }
        #endregion
    }
}
