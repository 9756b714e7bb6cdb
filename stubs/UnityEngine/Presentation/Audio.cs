// Stand-in for the Unity engine: audio clips, sources, listener and mixer (nothing is heard, play state is kept).
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = (float)lengthSamples / frequency };
        }
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
        public static float volume { get; set; } = 1;
    }

    public class AudioSource : Behaviour
    {
        [NonSerialized] float _time;
        [NonSerialized] bool _playing, _paused;
        readonly List<(AudioClip clip, float left)> _oneShots = new List<(AudioClip clip, float left)>();

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1;
        public bool ignoreListenerPause { get; set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        public bool isPlaying => !_paused && (_playing || _oneShots.Count > 0);
        // For the host: what is heard now, the played clip or else the newest one-shot.
        public AudioClip CurrentClip => !isPlaying ? null : _playing ? clip : _oneShots[_oneShots.Count - 1].clip;

        public void Play()
        {
            _time = 0;
            _playing = clip != null;
            _paused = false;
        }

        public void Stop()
        {
            _playing = _paused = false;
            _oneShots.Clear();
        }

        public void Pause() { _paused = isPlaying; }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
            // volumeScale is ignored here, since nothing is heard; each one-shot only counts down
            // its clip's length.
            if (clip != null) _oneShots.Add((clip, clip.length));
        }

        void Advance(float dt)
        {
            if (_paused || (AudioListener.pause && !ignoreListenerPause)) return;
            if (_playing)
            {
                _time += dt;
                if (_time >= clip.length)
                {
                    if (loop && clip.length > 0) _time %= clip.length;
                    else _playing = false;
                }
            }
            for (int i = _oneShots.Count - 1; i >= 0; i--)
            {
                float left = _oneShots[i].left - dt;
                if (left <= 0) _oneShots.RemoveAt(i);
                else _oneShots[i] = (_oneShots[i].clip, left);
            }
        }

        static void Tick(float scaledDt, float unscaledDt)
        {
            foreach (var s in FindObjectsOfType<AudioSource>())
                if (s != null && s.enabled && s.gameObject.activeInHierarchy) s.Advance(unscaledDt);
        }

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Register()
        {
            EngineHooks.Animators += Tick;
            EngineHooks.Reset += () => { AudioListener.pause = false; AudioListener.volume = 1; };
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> _params = new Dictionary<string, float>();

        /// <summary>
        /// Any name is stored and true is returned, unlike Unity, which returns false for a name
        /// that is not an exposed parameter; GetFloat here finds only names set before.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            _params[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => _params.TryGetValue(name, out value);
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; set; }
    }
}
