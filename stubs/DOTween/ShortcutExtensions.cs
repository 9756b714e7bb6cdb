// Stand-in for DOTween: the DO... shortcuts on Transform, SpriteRenderer and CanvasGroup, and DOKill.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static float Lerp(float a, float b, float t) => a + (b - a) * t;
        static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));
        static float Dist(Vector3 a, Vector3 b) => MathF.Sqrt((b.x - a.x) * (b.x - a.x) + (b.y - a.y) * (b.y - a.y) + (b.z - a.z) * (b.z - a.z));

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            return new Tweener(target, duration, () => from = target.position, t => target.position = Lerp(from, endValue, t));
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(target, duration, () => from = target.position.y, t =>
            {
                var p = target.position; p.y = Lerp(from, endValue, t); target.position = p;
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            return new Tweener(target, duration, () => from = target.localScale, t => target.localScale = Lerp(from, endValue, t));
        }

        // Moves from the current position through every point at even speed along the polyline;
        // OnWaypointChange gets the index in path of each point reached, every loop.
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // pathType, pathMode, resolution and gizmoColor are ignored, so the stub always moves
            // along straight segments, unlike DOTween, where PathType.CatmullRom gives a curved
            // path.
            var pts = new Vector3[path.Length + 1];
            Array.Copy(path, 0, pts, 1, path.Length);
            var cum = new float[pts.Length];
            Tweener tw = null;
            tw = new Tweener(target, duration, () =>
            {
                pts[0] = target.position;
                for (int i = 1; i < pts.Length; i++) cum[i] = cum[i - 1] + Dist(pts[i - 1], pts[i]);
            }, t =>
            {
                float total = cum[cum.Length - 1], d = t * total;
                if (pts.Length == 1 || total <= 0) target.position = pts[pts.Length - 1];
                else
                {
                    int s = 1;
                    while (s < pts.Length - 1 && cum[s] < d) s++;
                    float len = cum[s] - cum[s - 1];
                    target.position = len > 0 ? Lerp(pts[s - 1], pts[s], (d - cum[s - 1]) / len) : pts[s];
                }
                while (tw._active && tw._wp + 1 < path.Length && cum[tw._wp + 2] <= d + 1e-5f * total)
                {
                    tw._wp++;
                    tw._onWaypoint?.Invoke(tw._wp);
                }
            });
            return tw;
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10,
            float randomness = 90, bool snapping = false, bool fadeOut = true, ShakeRandomnessMode randomnessMode = ShakeRandomnessMode.Full) =>
            target.DOShakePosition(duration, new Vector3(strength, strength, strength), vibrato, randomness, snapping, fadeOut, randomnessMode);

        // Random offsets around the start (local) position, vibrato per second, shrinking over time
        // when fadeOut, ending back at the start.
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90, bool snapping = false, bool fadeOut = true, ShakeRandomnessMode randomnessMode = ShakeRandomnessMode.Full)
        {
            Vector3 from = default;
            Vector3[] offs = null;
            return new Tweener(target, duration, () =>
            {
                from = target.localPosition;
                int n = Math.Max(1, (int)MathF.Round(vibrato * duration));
                if (randomnessMode == ShakeRandomnessMode.Harmonic) randomness /= 2;
                offs = new Vector3[n + 2];
                float angle = UnityEngine.Random.Range(0f, 360f);
                for (int i = 1; i <= n; i++)
                {
                    float k = fadeOut ? 1 - (i - 1) / (float)n : 1;
                    float rad = angle * MathF.PI / 180;
                    offs[i] = new Vector3(MathF.Cos(rad) * strength.x * k, MathF.Sin(rad) * strength.y * k,
                        UnityEngine.Random.Range(-1f, 1f) * strength.z * k);
                    angle += 180 + UnityEngine.Random.Range(-randomness, randomness);
                }
            }, t =>
            {
                float f = Math.Clamp(t, 0, 1) * (offs.Length - 1);
                int i = Math.Min((int)f, offs.Length - 2);
                var o = Lerp(offs[i], offs[i + 1], f - i);
                var p = new Vector3(from.x + o.x, from.y + o.y, from.z + o.z);
                if (snapping) p = new Vector3(MathF.Round(p.x), MathF.Round(p.y), MathF.Round(p.z));
                target.localPosition = p;
            });
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(target, duration, () => from = target.color.a, t =>
            {
                var c = target.color; c.a = Lerp(from, endValue, t); target.color = c;
            });
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(target, duration, () => from = target.alpha, t => target.alpha = Lerp(from, endValue, t));
        }

        // Kills every tween started on this component; returns how many.
        public static int DOKill(this Component target, bool complete = false) =>
            Tween.KillWhere(t => ReferenceEquals(t._target, target), complete);
    }
}
