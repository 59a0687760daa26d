// Stands in for the Unity engine's API (UnityEngine.AudioSource, AudioClip). Written from the callers; no engine code is
// copied. Nothing is heard: a source only keeps its state.
namespace UnityEngine
{
    /// <summary>Sound data; only its name and length are kept.</summary>
    public sealed class AudioClip : Object
    {
        /// <summary>Length in seconds.</summary>
        internal float length;

        /// <summary>Creates a clip.</summary>
        private AudioClip()
        {
        }

        /// <summary>Creates a blank clip of lengthSamples samples at frequency samples per second.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            var clip = new AudioClip();
            clip.name = name;
            clip.length = (float)lengthSamples / frequency;
            return clip;
        }
    }

    /// <summary>Plays clips (silently): isPlaying holds from Play until Stop, or until the clip's length has passed
    /// when not looping.</summary>
    public class AudioSource : Behaviour
    {
        /// <summary>The clip played by Play.</summary>
        [SerializeField]
        private AudioClip clipValue;

        /// <summary>Whether Play repeats the clip.</summary>
        [SerializeField]
        private bool loopValue;

        /// <summary>Play was called and Stop not since.</summary>
        private bool playing;

        /// <summary>Unscaled time at which Play was called.</summary>
        private float playStart;

        /// <summary>The clip played by Play.</summary>
        public AudioClip clip
        {
            get { return this.clipValue; }
            set { this.clipValue = value; }
        }

        /// <summary>Whether Play repeats the clip.</summary>
        public bool loop
        {
            get { return this.loopValue; }
            set { this.loopValue = value; }
        }

        /// <summary>Whether the clip is playing.</summary>
        public bool isPlaying
        {
            get
            {
                return this.playing && this.clipValue != null
                    && (this.loopValue || Time.unscaledTime - this.playStart < this.clipValue.length);
            }
        }

        /// <summary>Starts the clip from the beginning.</summary>
        public void Play()
        {
            this.playing = true;
            this.playStart = Time.unscaledTime;
        }

        /// <summary>Stops the clip.</summary>
        public void Stop()
        {
            this.playing = false;
        }

        /// <summary>Plays a clip once over the current one (nothing to hear, nothing kept).</summary>
        public void PlayOneShot(AudioClip clip)
        {
        }
    }
}
