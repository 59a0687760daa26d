// Stands in for the Unity engine's API (UnityEngine.AudioSource, AudioClip). Written from the callers; no engine code is
// copied. Nothing is heard.
namespace UnityEngine
{
    /// <summary>Sound data; only its name is kept.</summary>
    public sealed class AudioClip : Object
    {
        /// <summary>Creates a clip.</summary>
        private AudioClip()
        {
        }

        /// <summary>Creates a blank clip of lengthSamples samples at frequency samples per second.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            var clip = new AudioClip();
            clip.name = name;
            return clip;
        }
    }

    /// <summary>Plays clips (silently).</summary>
    public class AudioSource : Behaviour
    {
        /// <summary>Stops the clip (nothing to hear, nothing kept).</summary>
        public void Stop()
        {
        }

        /// <summary>Plays a clip once over the current one (nothing to hear, nothing kept).</summary>
        public void PlayOneShot(AudioClip clip)
        {
        }
    }
}
