// Stand-in for the Unity engine: Animator playing registered clips in time, firing their events by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal, UnscaledTime }

    public class AnimationClip : Object
    {
        public float length { get; internal set; }
        public bool isLooping { get; internal set; }
        internal readonly List<(float time, string method)> events = new List<(float time, string method)>();
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; }
        public float weight => 1;
        internal AnimatorClipInfo(AnimationClip clip) { this.clip = clip; }
    }

    public class Animator : Behaviour
    {
        List<AnimationClip> _clips = new List<AnimationClip>();
        [NonSerialized] AnimationClip _clip;
        [NonSerialized] float _time;
        [NonSerialized] bool _fresh;
        [NonSerialized] int _playCount;

        public float speed { get; set; } = 1;
        public AnimatorUpdateMode updateMode { get; set; }
        // Host: the state last played (registered or not), and the play time in it.
        [field: NonSerialized] public string CurrentState { get; private set; }
        public float CurrentTime => _time;

        // Host: registers a state with its clip; each event calls its method on this GameObject at its time.
        public void AddClip(string name, float length, bool loop = false, params (float time, string method)[] events)
        {
            var clip = new AnimationClip { name = name, length = length, isLooping = loop };
            clip.events.AddRange(events);
            clip.events.Sort((a, b) => a.time.CompareTo(b.time));
            _clips.RemoveAll(c => c.name == name);
            _clips.Add(clip);
        }

        // As in Unity, playing the state already playing does not restart it.
        public void Play(string stateName)
        {
            if (stateName == CurrentState) return;
            CurrentState = stateName;
            _clip = _clips.Find(c => c.name == stateName);
            _time = 0;
            _fresh = true;
            _playCount++;
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return _clip == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo(_clip) };
        }

        void Advance(float dt)
        {
            if (_clip == null) return;
            float d = dt * speed;
            if (d < 0) { _time = Mathf.Max(0, _time + d); return; }
            if (d == 0) return;
            float end = _time + d;
            while (true)
            {
                float stop = Mathf.Min(end, _clip.length);
                if (!Fire(_time, stop)) return;
                _fresh = false;
                if (end < _clip.length || !_clip.isLooping || _clip.length <= 0) { _time = stop; return; }
                end -= _clip.length;
                _time = 0;
                _fresh = true;
            }
        }

        // Fires the events in (from, to], or [from, to] right after a start; false once an event changed the state.
        bool Fire(float from, float to)
        {
            int count = _playCount;
            foreach (var e in _clip.events.ToArray())
            {
                if (e.time > to) break;
                if (e.time < from || (e.time == from && !_fresh)) continue;
                gameObject.SendMessage(e.method);
                if (count != _playCount || this == null) return false;
            }
            return true;
        }

        static void Tick(float scaledDt, float unscaledDt)
        {
            foreach (var a in FindObjectsOfType<Animator>())
                if (a != null && a.enabled && a.gameObject.activeInHierarchy)
                    a.Advance(a.updateMode == AnimatorUpdateMode.UnscaledTime ? unscaledDt : scaledDt);
        }

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Register() { EngineHooks.Animators += Tick; }
    }
}
