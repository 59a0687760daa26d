using UnityEngine;

/// <summary>
/// The replay controls of the game screen. The game screen shows this object only for games of
/// type Replay; nothing in the client plays replays, so the controls only show, hide and pause.
/// </summary>
public class ReplayManager : zfMonoBehaviourSingleton<ReplayManager>
{
    /// <summary>The replay controls object.</summary>
    public GameObject Controls;

    /// <summary>Whether the replay is stopped.</summary>
    public bool Paused { get; private set; }

    /// <summary>Shows or hides the replay controls.</summary>
    /// <param name="enabled">True shows them.</param>
    public void ToggleControls(bool enabled)
    {
        this.Controls.SetActive(enabled);
    }

    /// <summary>Stops the replay, as when the game screen is left.</summary>
    public void Pause()
    {
        this.Paused = true;
    }
}
