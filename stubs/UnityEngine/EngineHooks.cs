// Stand-in for the Unity engine: the points where the stand-in's subsystems join the frame loop.
namespace UnityEngine
{
    internal static class EngineHooks
    {
        // 2D physics, called each frame with the scaled delta time before Update.
        internal static System.Action<float> Physics;
        // Tweens, then animators, after coroutines and invokes: (scaled, unscaled) delta time.
        internal static System.Action<float, float> Tweens;
        internal static System.Action<float, float> Animators;
        // Called when the host resets the engine to a fresh state.
        internal static System.Action Reset;
    }
}
