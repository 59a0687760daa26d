using System;
using System.Collections.Generic;

/// <summary>
/// Holds the open games by id; CurrentGameGuid picks the one on screen.
/// </summary>
public class GameHolder<TGame, TPlayer, TStats> : zfMonoBehaviourSingleton<GameHolder<TGame, TPlayer, TStats>>
{
    /// <summary>The open games by game id.</summary>
    public Dictionary<Guid, GameData<TGame, TPlayer, TStats>> Games { get; } = new Dictionary<Guid, GameData<TGame, TPlayer, TStats>>();

    /// <summary>The id of the game on screen; Guid.Empty when none is.</summary>
    public Guid CurrentGameGuid { get; set; }

    /// <summary>
    /// Returns the game on screen, or null when no game is current.
    /// </summary>
    public GameData<TGame, TPlayer, TStats> GetCurrentGameData()
    {
        GameData<TGame, TPlayer, TStats> data;
        this.Games.TryGetValue(this.CurrentGameGuid, out data);
        return data;
    }
}
