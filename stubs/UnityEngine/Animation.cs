// Stand-in for the Unity engine: legacy Animation with blank clips of a fixed length and clip events.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        public float time;
        public string functionName = "";
        public int intParameter;
    }

    public sealed class AnimationClip : Object
    {
        readonly List<AnimationEvent> _events = new List<AnimationEvent>();
        /// <summary>Clips are art: every clip of the stand-in is blank and lasts one second.</summary>
        public float length => 1f;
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

    // the play state of one clip of an Animation
    sealed class AnimationState
    {
        internal AnimationClip _clip;
        internal bool _playing;
        internal int _generation;
        internal float _time, _lastTime;
    }

    public sealed class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();

        // clips are art: the stand-in makes a blank one on the first ask for a name
        public AnimationClip GetClip(string name)
        {
            if (name == null) return null;
            if (!_states.TryGetValue(name, out var s)) _states[name] = s = new AnimationState { _clip = new AnimationClip { name = name } };
            return s._clip;
        }

        public bool Play(string animation)
        {
            if (GetClip(animation) == null) return false;
            foreach (var o in _states) if (o.Key != animation) Halt(o.Value);
            var s = _states[animation];
            if (s._playing) return true; // as Unity: a playing clip is not rewound
            s._playing = true; s._time = 0; s._lastTime = -1; s._generation++;
            return true;
        }
        public void Stop() { foreach (var s in _states.Values) Halt(s); }
        public void Stop(string name) { if (_states.TryGetValue(name, out var s)) Halt(s); }
        static void Halt(AnimationState s) { if (!s._playing) return; s._playing = false; s._time = 0; s._generation++; }

        // one frame: advance the playing states and fire the clip events they pass; a clip plays once
        internal void Step(float dt)
        {
            foreach (var s in _states.Values.Where(x => x._playing).ToList())
            {
                if (!s._playing) continue;
                int gen = s._generation;
                float from = s._lastTime, to = s._time + dt, length = s._clip.length;
                bool end = to >= length;
                s._time = to; s._lastTime = to;
                foreach (var e in s._clip.EventList.ToList())
                {
                    bool hit = e.time > from && (e.time <= to || (end && e.time >= length));
                    if (!hit) continue;
                    Fire(e);
                    if (s._generation != gen || _destroyed) break;
                }
                if (s._generation == gen && end) { s._playing = false; s._time = 0; }
            }
        }
        // the event's function on this object's scripts, given the int parameter if it takes one
        void Fire(AnimationEvent e)
        {
            foreach (var mb in gameObject._components.OfType<MonoBehaviour>().ToList())
            {
                var m = Engine.FindMethod(mb.GetType(), e.functionName);
                if (m == null || mb._destroyed) continue;
                Engine.Call(mb, m, m.GetParameters().Length == 0 ? null : new object[] { e.intParameter });
            }
        }
    }
}
