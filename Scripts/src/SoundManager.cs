using UnityEngine;

/// <summary>
/// Plays the game's sounds by name and stops the game music.
/// </summary>
public class SoundManager : MonoBehaviourSingleton<SoundManager>
{
    /// <summary>The sound clips; a sound is played by its clip's name.</summary>
    public AudioClip[] Clips;

    /// <summary>The source that plays the game music.</summary>
    public AudioSource GameMusic;

    /// <summary>
    /// Plays the clip named soundName through the audio source on this object; an unknown name
    /// plays nothing.
    /// </summary>
    public void Play(string soundName)
    {
        foreach (var clip in this.Clips)
        {
            if (clip.name == soundName)
            {
                this.GetComponent<AudioSource>().PlayOneShot(clip);
                return;
            }
        }
    }

    /// <summary>
    /// Stops the game music.
    /// </summary>
    public void StopPlayingGameMusic()
    {
        this.GameMusic.Stop();
    }
}
