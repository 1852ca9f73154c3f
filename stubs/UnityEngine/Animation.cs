// Stand-in for the Unity engine: legacy Animation with blank clips of a fixed length and clip events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public sealed class AnimationEvent
    {
        public float time;
        public string functionName = "";
        public string stringParameter = "";
        public float floatParameter;
        public int intParameter;
        public Object objectReferenceParameter;
        public AnimationState animationState { get; internal set; }
    }

    public sealed class AnimationClip : Object
    {
        readonly List<AnimationEvent> _events = new List<AnimationEvent>();
        /// <summary>Clips are art: every clip of the stand-in is blank and lasts one second.</summary>
        public const float BlankLength = 1f;
        public float length { get; set; } = BlankLength;
        public WrapMode wrapMode { get; set; }
        public AnimationEvent[] events
        {
            get => _events.ToArray();
            set { _events.Clear(); if (value != null) _events.AddRange(value); Sort(); }
        }
        public void AddEvent(AnimationEvent evt) { _events.Add(evt); Sort(); }
        void Sort()
        {
            var sorted = _events.Select((e, i) => (e, i)).OrderBy(p => p.e.time).ThenBy(p => p.i).Select(p => p.e).ToList();
            _events.Clear(); _events.AddRange(sorted);
        }
        internal List<AnimationEvent> EventList => _events;
    }

    public sealed class AnimationState
    {
        internal AnimationClip _clip;
        internal bool _playing;
        internal int _generation;
        internal float _lastTime;
        public string name { get; internal set; }
        public AnimationClip clip => _clip;
        public bool enabled { get => _playing; set => _playing = value; }
        public float time { get; set; }
        public float normalizedTime { get => length > 0 ? time / length : 0; set => time = value * length; }
        public float speed { get; set; } = 1;
        public float length => _clip.length;
        public WrapMode wrapMode { get; set; }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }

        public AnimationState this[string name] => GetClip(name) == null ? null : _states[name];
        public IEnumerator GetEnumerator() => _states.Values.ToList().GetEnumerator();

        // clips are art: the stand-in makes a blank one on the first ask for a name
        public AnimationClip GetClip(string name)
        {
            if (name == null) return null;
            if (!_states.TryGetValue(name, out var s))
            {
                var c = clip != null && clip.name == name ? clip : new AnimationClip { name = name };
                _states[name] = s = new AnimationState { name = name, _clip = c };
            }
            return s._clip;
        }

        public bool isPlaying => _states.Values.Any(s => s._playing);
        public bool IsPlaying(string name) => _states.TryGetValue(name, out var s) && s._playing;

        public bool Play() => clip != null && Play(clip.name);
        public bool Play(PlayMode mode) => Play();
        public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
        {
            if (GetClip(animation) == null) return false;
            foreach (var o in _states.Values) if (o.name != animation) Halt(o);
            var s = _states[animation];
            if (s._playing) return true; // as Unity: a playing clip is not rewound
            s._playing = true; s.time = 0; s._lastTime = -1; s._generation++;
            return true;
        }
        public void Stop() { foreach (var s in _states.Values) Halt(s); }
        public void Stop(string name) { if (_states.TryGetValue(name, out var s)) Halt(s); }
        static void Halt(AnimationState s) { if (!s._playing) return; s._playing = false; s.time = 0; s._generation++; }

        // one frame: advance the playing states and fire the clip events they pass
        internal void Step(float dt)
        {
            foreach (var s in _states.Values.Where(x => x._playing).ToList())
            {
                if (!s._playing) continue;
                int gen = s._generation;
                float from = s._lastTime, to = s.time + dt * s.speed;
                bool loop = (s.wrapMode == WrapMode.Loop || (s.wrapMode == WrapMode.Default && (wrapMode == WrapMode.Loop || s._clip.wrapMode == WrapMode.Loop))) && s.length > 0;
                bool end = !loop && to >= s.length;
                s.time = to; s._lastTime = to;
                foreach (var e in s._clip.EventList.ToList())
                {
                    bool hit = e.time > from && (e.time <= to || (end && e.time >= s.length));
                    if (!hit) continue;
                    e.animationState = s;
                    Fire(e);
                    if (s._generation != gen || _destroyed) break;
                }
                if (s._generation != gen) continue;
                if (loop && to >= s.length) { s.time = to % s.length; s._lastTime = s.time - 1e-6f; if (s._lastTime < 0) s._lastTime = -1; }
                else if (end) { s._playing = false; s.time = 0; }
            }
        }
        void Fire(AnimationEvent e)
        {
            foreach (var mb in gameObject._components.OfType<MonoBehaviour>().ToList())
            {
                var m = Engine.FindMethod(mb.GetType(), e.functionName);
                if (m == null || mb._destroyed) continue;
                var ps = m.GetParameters();
                object arg = null;
                if (ps.Length == 1)
                {
                    var t = ps[0].ParameterType;
                    arg = t == typeof(int) ? e.intParameter : t == typeof(float) ? e.floatParameter : t == typeof(string) ? e.stringParameter
                        : t == typeof(AnimationEvent) ? e : t.IsEnum ? Enum.ToObject(t, e.intParameter) : (object)e.objectReferenceParameter;
                }
                Engine.Call(mb, m, ps.Length == 0 ? null : new[] { arg });
            }
        }
    }
}
