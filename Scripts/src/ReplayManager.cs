using UnityEngine;

/// <summary>
/// The replay controls of the game screen. The game screen shows this object only for games of
/// type Replay; nothing in the client plays replays, so the controls only show and hide.
/// </summary>
public class ReplayManager : zfMonoBehaviourSingleton<ReplayManager>
{
    /// <summary>The replay controls object.</summary>
    public GameObject Controls;

    /// <summary>Shows or hides the replay controls.</summary>
    /// <param name="enabled">True shows them.</param>
    public void ToggleControls(bool enabled)
    {
        this.Controls.SetActive(enabled);
    }

    /// <summary>Called when the game screen is left; with no replay playing there is nothing to stop.</summary>
    public void Pause()
    {
    }
}
