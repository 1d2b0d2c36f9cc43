// Stand-in for the engine's audio (AudioClip, AudioSource): play state kept, no sound is made.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        /// <summary>Seconds; the host sets it when it makes a clip. A clip of length 0 plays until stopped.</summary>
        public float length { get; set; }
    }

    /// <summary>Plays its clip for the clip's length in real time (audio ignores timeScale).</summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;

        // Playing since startedAt (unscaled seconds), with offset seconds played before that.
        [Engine.NotCopied] bool playing;
        [Engine.NotCopied] bool paused;
        [Engine.NotCopied] float startedAt;
        [Engine.NotCopied] float offset;

        float Elapsed
        {
            get { return playing ? offset + (Time.unscaledTime - startedAt) * Mathf.Abs(pitch) : offset; }
        }

        public bool isPlaying
        {
            get
            {
                if (playing && (clip == null || !loop && clip.length > 0f && Elapsed >= clip.length))
                {
                    playing = false;
                    offset = 0f;
                }
                return playing;
            }
        }

        /// <summary>Plays from the start, or goes on from where Pause left it.</summary>
        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            if (!paused)
                offset = 0f;
            paused = false;
            playing = clip != null;
            startedAt = Time.unscaledTime;
        }

        public void Pause()
        {
            if (!isPlaying)
                return;
            offset = Elapsed;
            playing = false;
            paused = true;
        }
    }
}
