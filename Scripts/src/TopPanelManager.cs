using UnityEngine;

/// <summary>The panel at the top of the screen: its menu objects on the menu screens, its game objects in a game.</summary>
public class TopPanelManager : zfMonoBehaviourSingleton<TopPanelManager>
{
    /// <summary>Shown while the menu is on screen.</summary>
    public GameObject MenuObjects;

    /// <summary>Shown while a game is on screen.</summary>
    public GameObject InGameObjects;

    /// <summary>Shows the top panel objects of the given state and hides the others.</summary>
    /// <param name="state">The screen now shown.</param>
    public void ChangeState(GameState state)
    {
        this.MenuObjects.SetActive(state == GameState.MainMenu);
        this.InGameObjects.SetActive(state == GameState.InGame);
    }
}
