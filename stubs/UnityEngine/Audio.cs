// Stand-in for the Unity engine: audio. Nothing is heard; a source only keeps time.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>
        /// In seconds, read from the WAV header.
        /// </summary>
        public float length { get; internal set; }

        /// <summary>
        /// Host-only: a silent clip, as a scene's own clips are.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>
    /// A looping source plays until stopped; a one-shot stops by itself once its clip's length has
    /// passed in engine time.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        private bool playing;
        private bool paused;
        private float startTime;

        public bool isPlaying
        {
            get { return playing && !paused && clip != null && (loop || Time.time < startTime + clip.length); }
        }

        public void Play()
        {
            playing = true;
            paused = false;
            startTime = Time.time;
        }

        public void Stop()
        {
            playing = false;
        }

        public void Pause()
        {
            paused = true;
        }

        public void UnPause()
        {
            paused = false;
        }
    }
}
