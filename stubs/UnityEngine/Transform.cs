// Stand-in for the Unity engine: Transform and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        internal Vector3 _lpos, _lscale = Vector3.one;
        internal Quaternion _lrot = Quaternion.identity;

        internal void CopyFrom(Transform t)
        {
            _parent = t._parent; _lpos = t._lpos; _lscale = t._lscale; _lrot = t._lrot;
            _children.AddRange(t._children);
            if (_parent != null) _parent._children[_parent._children.IndexOf(t)] = this;
        }

        public Transform parent { get => _parent; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t._parent != null) t = t._parent; return t; } }
        public int childCount => _children.Count;
        public Transform GetChild(int index) => _children[index];
        public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t._parent) if (t == p) return true; return false; }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform hit = null;
                foreach (var c in t._children) if (!c._destroyed && c.name == part) { hit = c; break; }
                if (hit == null) return null;
                t = hit;
            }
            return t;
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == this || (p != null && p.IsChildOf(this))) return;
            Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
            bool was = _go.activeInHierarchy;
            if (_parent != null) _parent._children.Remove(this);
            _parent = p;
            if (p != null) p._children.Add(this);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                Vector3 ps = p != null ? p.lossyScale : Vector3.one;
                _lscale = new Vector3(D(ws.x, ps.x), D(ws.y, ps.y), D(ws.z, ps.z));
            }
            Engine.Reparented(_go, was);
        }
        static float D(float a, float b) => b == 0 ? a : a / b;

        public int GetSiblingIndex() => _parent == null ? Engine.RootIndex(_go) : _parent._children.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            // A root object keeps its order here, while Unity's SetSiblingIndex also reorders root
            // objects in the scene.
            if (_parent == null) return;
            var l = _parent._children; l.Remove(this);
            l.Insert(System.Math.Max(0, System.Math.Min(index, l.Count)), this);
        }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public Vector3 localPosition { get => _lpos; set => _lpos = value; }
        public Vector3 localScale { get => _lscale; set => _lscale = value; }
        public Vector3 localEulerAngles { get => _lrot.eulerAngles; set => _lrot = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => _parent == null ? _lpos : _parent.TransformPoint(_lpos);
            set => _lpos = _parent == null ? value : _parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => _parent == null ? _lrot : _parent.rotation * _lrot;
            set => _lrot = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => _parent == null ? _lscale : Vector3.Scale(_parent.lossyScale, _lscale);

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p) { var t = this; while (t != null) { p = t._lrot * Vector3.Scale(t._lscale, p) + t._lpos; t = t._parent; } return p; }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (_parent != null) p = _parent.InverseTransformPoint(p);
            p = Quaternion.Inverse(_lrot) * (p - _lpos);
            return new Vector3(D(p.x, _lscale.x), D(p.y, _lscale.y), D(p.z, _lscale.z));
        }

        public void LookAt(Vector3 worldPosition)
        {
            var d = worldPosition - position;
            if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d);
        }
    }

    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// Only sizeDelta is kept here; Unity's RectTransform also has anchors, a pivot and a
        /// computed rect.
        /// </summary>
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
    }
}
