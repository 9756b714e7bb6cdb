// Stand-in for DOTween: the enums, callback delegates and ease curves the game uses.
using System;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    /// <summary>
    /// Covers only part of DOTween's Ease list: curves such as Expo, Circ, Elastic and Bounce are
    /// absent here.
    /// </summary>
    public enum Ease
    {
        Unset, Linear,
        InSine, OutSine, InOutSine,
        InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart,
        InQuint, OutQuint, InOutQuint,
        InBack, OutBack, InOutBack
    }

    /// <summary>
    /// DOTween's LoopType also has Incremental, which this stub lacks.
    /// </summary>
    public enum LoopType { Restart, Yoyo }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }
    public enum ShakeRandomnessMode { Full, Harmonic }

    internal static class EaseCurves
    {
        const float Back = 1.70158f;

        // Maps the linear time fraction t (0..1) to the eased fraction; Unset means OutQuad.
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - MathF.Cos(t * MathF.PI / 2);
                case Ease.OutSine: return MathF.Sin(t * MathF.PI / 2);
                case Ease.InOutSine: return (1 - MathF.Cos(t * MathF.PI)) / 2;
                case Ease.InQuad: return In(t, 2);
                case Ease.Unset:
                case Ease.OutQuad: return Out(t, 2);
                case Ease.InOutQuad: return InOut(t, 2);
                case Ease.InCubic: return In(t, 3);
                case Ease.OutCubic: return Out(t, 3);
                case Ease.InOutCubic: return InOut(t, 3);
                case Ease.InQuart: return In(t, 4);
                case Ease.OutQuart: return Out(t, 4);
                case Ease.InOutQuart: return InOut(t, 4);
                case Ease.InQuint: return In(t, 5);
                case Ease.OutQuint: return Out(t, 5);
                case Ease.InOutQuint: return InOut(t, 5);
                case Ease.InBack: return t * t * ((Back + 1) * t - Back);
                case Ease.OutBack: { float u = t - 1; return 1 + u * u * ((Back + 1) * u + Back); }
                case Ease.InOutBack:
                    {
                        float s = Back * 1.525f, u = 2 * t;
                        if (u < 1) return u * u * ((s + 1) * u - s) / 2;
                        u -= 2;
                        return (u * u * ((s + 1) * u + s) + 2) / 2;
                    }
                default: return t;
            }
        }

        static float In(float t, int p) => MathF.Pow(t, p);
        static float Out(float t, int p) => 1 - MathF.Pow(1 - t, p);
        static float InOut(float t, int p) => t < 0.5f ? MathF.Pow(2, p - 1) * MathF.Pow(t, p) : 1 - MathF.Pow(2 - 2 * t, p) / 2;
    }
}
