// Stand-in for DOTween: tweens, their settings, and the manager that steps them each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal static readonly List<Tween> _all = new List<Tween>();

        internal UnityEngine.Object _target;
        internal float _duration;
        internal Ease _ease = Ease.Unset;
        internal int _loops = 1;
        internal LoopType _loopType;
        internal bool _unscaled;
        internal TweenCallback _onComplete;
        internal TweenCallback<int> _onWaypoint;
        // Index of the last path waypoint reached in the current loop.
        internal int _wp = -1;
        internal bool _active = true, _playing = true, _started;
        float _elapsed;
        int _loop;
        // Reads the start values (first step); sets the value for an eased fraction.
        internal Action _onStart;
        internal Action<float> _apply;

        internal Tween(UnityEngine.Object target, float duration, Action onStart, Action<float> apply)
        {
            _target = target; _duration = duration; _onStart = onStart; _apply = apply;
            _all.Add(this);
        }

        public bool IsActive() => _active;
        public bool IsPlaying() => _active && _playing;

        internal void Advance(float dt)
        {
            if (!_started) { _started = true; _onStart(); }
            _elapsed += dt;
            while (_duration <= 0 || _elapsed >= _duration)
            {
                Apply(1f);
                if (!_active) return;
                _loop++;
                if (_loops >= 0 && _loop >= Math.Max(1, _loops)) { Finish(); return; }
                _wp = -1;
                if (_duration <= 0) { _elapsed = 0; return; }
                _elapsed -= _duration;
            }
            Apply(_elapsed / _duration);
        }

        void Apply(float t)
        {
            if (_loopType == LoopType.Yoyo && _loop % 2 == 1) t = 1 - t;
            _apply(EaseCurves.Evaluate(_ease, t));
        }

        void Finish()
        {
            _active = false;
            _all.Remove(this);
            _onComplete?.Invoke();
        }

        internal void DoKill(bool complete)
        {
            if (!_active) return;
            if (!complete) { _active = false; _all.Remove(this); return; }
            if (!_started) { _started = true; _onStart(); }
            if (_loops >= 0) _loop = Math.Max(1, _loops) - 1;
            Apply(1f);
            if (_active) Finish();
        }

        internal static void Step(float scaledDt, float unscaledDt)
        {
            foreach (var t in _all.ToArray())
            {
                if (!t._active) continue;
                if (t._target == null) { t._active = false; _all.Remove(t); continue; }
                if (!t._playing) continue;
                try { t.Advance(t._unscaled ? unscaledDt : scaledDt); }
                catch (Exception e) { Debug.LogException(e); t._active = false; _all.Remove(t); }
            }
        }

        internal static int KillWhere(Func<Tween, bool> match, bool complete)
        {
            int n = 0;
            foreach (var t in _all.ToArray())
                if (t._active && match(t)) { t.DoKill(complete); n++; }
            return n;
        }

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Register()
        {
            EngineHooks.Tweens += Step;
            EngineHooks.Reset += () => { foreach (var t in _all) t._active = false; _all.Clear(); };
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(UnityEngine.Object target, float duration, Action onStart, Action<float> apply)
            : base(target, duration, onStart, apply) { }
    }

    public static class DOTween
    {
        public static int KillAll(bool complete = false) => Tween.KillWhere(t => true, complete);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t._ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t._loops = loops; t._loopType = loopType; return t;
        }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t._unscaled = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t._onComplete = action; return t; }
        public static T OnWaypointChange<T>(this T t, TweenCallback<int> action) where T : Tween { t._onWaypoint = action; return t; }
    }

    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween { if (t != null) t._playing = false; return t; }
        public static T Play<T>(this T t) where T : Tween { if (t != null) t._playing = true; return t; }
        public static void Kill(this Tween t, bool complete = false) { t?.DoKill(complete); }
    }
}
