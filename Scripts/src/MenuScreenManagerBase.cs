using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's menu: the main menu and the list of running games. A concrete menu for a game
/// adds the buttons that start games and says how a game is opened and listed. The scene wires
/// the main menu's running-games button to RunningClicked and the list's back button to
/// FullyLoaded(true).
/// </summary>
public abstract class MenuScreenManagerBase<TGame, TPlayer, TStats> : zfMonoBehaviourSingleton<MenuScreenManagerBase<TGame, TPlayer, TStats>>
{
    /// <summary>The main menu panel.</summary>
    public GameObject MainMenuPanel;

    /// <summary>The panel with the list of running games.</summary>
    public GameObject RunningGamesPanel;

    /// <summary>Parent of the running games' entries.</summary>
    public Transform RunningGamesList;

    /// <summary>An entry of the list, with a Button and a Text in it.</summary>
    public GameObject RunningGameEntryPrefab;

    private readonly List<GameObject> entries = new List<GameObject>();

    /// <summary>The menu is what the game starts with.</summary>
    public virtual void Start()
    {
        this.FullyLoaded(true);
    }

    /// <summary>Brings the menu back, e.g. after a game.</summary>
    /// <param name="showMainMenu">Whether the main menu is shown (false when the caller shows another part).</param>
    public void FullyLoaded(bool showMainMenu)
    {
        zfMonoBehaviourSingleton<TopPanelManager>.Instance.ChangeState(GameState.MainMenu);
        this.RunningGamesPanel.SetActive(false);
        this.MainMenuPanel.SetActive(showMainMenu);
    }

    /// <summary>Shows the list of the running games held by GameHolder; each entry opens its game.</summary>
    public void RunningClicked()
    {
        foreach (var entry in this.entries)
        {
            Destroy(entry);
        }

        this.entries.Clear();

        foreach (var pair in zfMonoBehaviourSingleton<GameHolder<TGame, TPlayer, TStats>>.Instance.Games)
        {
            if (!this.IsRunning(pair.Value.Data))
            {
                continue;
            }

            var gameId = pair.Key;
            var entry = Instantiate(this.RunningGameEntryPrefab);
            entry.transform.SetParent(this.RunningGamesList, false);
            entry.GetComponentInChildren<Text>().text = this.GameTitle(pair.Value.Data);
            entry.GetComponentInChildren<Button>().onClick.AddListener(() => this.OpenGame(gameId));
            this.entries.Add(entry);
        }

        this.MainMenuPanel.SetActive(false);
        this.RunningGamesPanel.SetActive(true);
    }

    /// <summary>Opens a game held by GameHolder on the game screen.</summary>
    /// <param name="gameId">The game's id.</param>
    public abstract void OpenGame(Guid gameId);

    /// <summary>Whether a game goes into the list of running games.</summary>
    protected abstract bool IsRunning(TGame game);

    /// <summary>The text of a game's entry in the list of running games.</summary>
    protected abstract string GameTitle(TGame game);

    /// <summary>Hides the menu, as when a game opens.</summary>
    protected void HideMenu()
    {
        this.MainMenuPanel.SetActive(false);
        this.RunningGamesPanel.SetActive(false);
    }
}
