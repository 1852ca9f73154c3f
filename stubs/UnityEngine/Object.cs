// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed;
        string _name = "";
        static int _nextId;
        readonly int _id = ++_nextId;

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => _name;
        internal virtual void SetName(string n) { _name = n ?? ""; }
        public int GetInstanceID() => _id;

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a._destroyed, bn = b is null || b._destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o._destroyed;
        public override bool Equals(object o) => o is Object u ? this == u : o == null && _destroyed;
        public override int GetHashCode() => _id;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) => Engine.Destroy(obj, false);
        public static void Destroy(Object obj, float t)
        {
            if (t <= 0) { Destroy(obj); return; }
            Engine.DestroyLater(obj, t);
        }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // The root of the target's hierarchy is marked here even when the target is a child
            // object, unlike Unity, which only keeps root objects (or components on them) and logs
            // a warning for any other.
            if (go != null) go.transform.root.gameObject._keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent);

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var go in Engine.AllObjects.ToArray())
            {
                // Only components are collected, so FindObjectsOfType<GameObject>() gives an empty
                // array in this stub, unlike Unity, which returns the active GameObjects.
                if (!go || !go.activeInHierarchy) continue;
                foreach (var c in go._components)
                    if (c is T t && !c._destroyed && (!(c is Behaviour b) || b.enabled)) list.Add(t);
            }
            return list.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true, _inScene, _keep;
        Transform _transform;

        public GameObject(string name) : this(name, !Engine.LoadingAsset, false) { }
        internal GameObject(string name, bool inScene, bool rect)
        {
            this.name = name; _inScene = inScene;
            _transform = rect ? new RectTransform() : new Transform();
            _transform._go = this;
            _components.Add(_transform);
            if (_inScene) Engine.AllObjects.Add(this);
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is accepted as a layer here, unlike Unity, which rejects values outside 0 to 31
        /// with an error.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && (_transform._parent == null || _transform._parent._go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            Engine.ActiveChanged(this, was);
        }

        // Rect objects (UI) get a RectTransform instead of the plain Transform.
        internal void UseRectTransform()
        {
            if (_transform is RectTransform) return;
            var r = new RectTransform();
            r.CopyFrom(_transform);
            r._go = this;
            _components[0] = r;
            _transform = r;
            foreach (var ch in r._children) ch._parent = r;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform)) { UseRectTransform(); return _transform; }
            if (type == typeof(Transform)) return _transform;
            if (typeof(EventSystems.UIBehaviour).IsAssignableFrom(type) || type == typeof(Canvas) || type == typeof(CanvasGroup)) UseRectTransform();
            var c = (Component)Activator.CreateInstance(type, true);
            c._go = this;
            _components.Add(c);
            if (_inScene) Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (var c in _components) if (!c._destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var list = new List<Component>();
            Collect(this, type, includeInactive, list);
            return list.ToArray();
        }
        static void Collect(GameObject go, Type type, bool inactive, List<Component> list)
        {
            if (!inactive && !go.activeInHierarchy) return;
            foreach (var c in go._components) if (!c._destroyed && type.IsInstanceOfType(c)) list.Add(c);
            foreach (var ch in go._transform._children.ToArray()) Collect(ch._go, type, inactive, list);
        }
        public T GetComponentInParent<T>()
        {
            for (var t = _transform; t != null; t = t._parent) { var c = t._go.GetComponent<T>(); if (c != null) return c; }
            return default;
        }
    }

    public class Component : Object
    {
        internal GameObject _go;
        public GameObject gameObject => _go;
        public Transform transform => _go?.transform;
        internal override string GetName() => _go != null ? _go.name : base.GetName();
        internal override void SetName(string n) { if (_go != null) _go.name = n; else base.SetName(n); }
        public string tag { get => _go.tag; set => _go.tag = value; }
        public T GetComponent<T>() => _go.GetComponent<T>();
        public T GetComponentInChildren<T>() => _go.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => _go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => _go.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => _go.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                Engine.EnabledChanged(this);
            }
        }
        public bool isActiveAndEnabled => _enabled && _go != null && _go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken, _started, _onEnabled;
    }

    // ---- attributes ----
    public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
}
