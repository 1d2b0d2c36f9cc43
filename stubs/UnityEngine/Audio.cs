// Stand-in for the engine's audio (AudioClip, AudioSource, AudioListener): play state kept, no sound.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        /// <summary>Seconds; the host sets it when it makes a clip. A clip of length 0 plays until stopped.</summary>
        public float length { get; set; }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;

        // Play state: playing since startedAt (unscaled seconds), with offset seconds played before.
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
                if (!playing)
                    return false;
                if (clip == null)
                {
                    playing = false;
                    return false;
                }
                if (!loop && clip.length > 0f && Elapsed >= clip.length)
                {
                    playing = false;
                    offset = 0f;
                }
                return playing;
            }
        }

        /// <summary>Seconds into the clip.</summary>
        public float time
        {
            get
            {
                float t = Elapsed;
                if (clip == null || clip.length <= 0f)
                    return t;
                return loop ? t % clip.length : Mathf.Min(t, clip.length);
            }
            set
            {
                offset = Mathf.Max(0f, value);
                startedAt = Time.unscaledTime;
            }
        }

        /// <summary>Plays from the start, or goes on from where a Pause left it.</summary>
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

        public void Stop()
        {
            playing = false;
            paused = false;
            offset = 0f;
        }

        public void Pause()
        {
            if (!isPlaying)
                return;
            offset = Elapsed;
            playing = false;
            paused = true;
        }

        public void UnPause()
        {
            if (!paused)
                return;
            paused = false;
            playing = true;
            startedAt = Time.unscaledTime;
        }

        /// <summary>Plays a clip over this source's own; nothing is kept.</summary>
        public void PlayOneShot(AudioClip oneShot)
        {
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
        }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
