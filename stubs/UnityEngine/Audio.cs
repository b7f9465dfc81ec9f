// Stand-in for Unity's audio components: they hold their values and play nothing.

namespace UnityEngine
{
    /// <summary>
    /// How a 3D sound fades with distance. Kept for the settings only.
    /// </summary>
    public enum AudioRolloffMode
    {
        Logarithmic,
        Linear,
        Custom
    }

    /// <summary>
    /// A sound asset. It has a name and a length in seconds and no samples.
    /// </summary>
    public class AudioClip : Object
    {
        private float clipLength = 1f;

        public AudioClip()
        {
        }

        /// <summary>
        /// Stand-in only: a blank clip with the given name and length in seconds.
        /// </summary>
        public AudioClip(string _name, float _length = 1f)
        {
            name = _name;
            clipLength = _length;
        }

        /// <summary>
        /// Length in seconds (1 unless given to the constructor).
        /// </summary>
        public float length
        {
            get { return clipLength; }
        }
    }

    /// <summary>
    /// Plays a clip. Nothing is heard: Play records when it started, so isPlaying turns false once
    /// the clip's length has passed on the unscaled clock (looping sources play until stopped).
    /// </summary>
    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Stand-in only: raised by Play, so the host can show which sounds play.
        /// </summary>
        public static event System.Action<AudioSource> Played;

        private bool playing;
        private float startTime;
        private float playLength;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public float spatialBlend { get; set; }
        public float dopplerLevel { get; set; } = 1f;
        public float panStereo { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; } = AudioRolloffMode.Logarithmic;
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }

        /// <summary>
        /// Stand-in only: the clip of the last Play.
        /// </summary>
        public AudioClip lastPlayedClip { get; private set; }

        /// <summary>
        /// True from Play until Stop, or until the clip has run out for a non-looping source.
        /// A source that is disabled or on an inactive object does not play.
        /// </summary>
        public bool isPlaying
        {
            get
            {
                if (!playing)
                {
                    return false;
                }
                if (!isActiveAndEnabled)
                {
                    playing = false;
                    return false;
                }
                if (!loop && Time.unscaledTime - startTime >= playLength - 0.0001f)
                {
                    playing = false;
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Starts the clip from the beginning. Without a clip, or on a disabled source, nothing plays.
        /// </summary>
        public void Play()
        {
            if (clip == null || !isActiveAndEnabled)
            {
                playing = false;
                return;
            }
            Begin(clip);
        }

        public void Stop()
        {
            playing = false;
        }

        private void Begin(AudioClip _clip)
        {
            playing = true;
            startTime = Time.unscaledTime;
            float speed = Mathf.Abs(pitch);
            playLength = speed > 0f ? _clip.length / speed : float.MaxValue;
            lastPlayedClip = _clip;
            if (Played != null)
            {
                Played(this);
            }
        }
    }
}
