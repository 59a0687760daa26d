using System;
using System.Collections.Generic;

/// <summary>
/// One open game on this device: the game itself, whether it is played locally or on the
/// server, which players sit at this device and which of them the AI plays.
/// </summary>
public class GameData<TGame, TPlayer, TStats>
{
    /// <summary>The game model.</summary>
    public TGame Data { get; set; }

    /// <summary>True for a game whose rules run on this device, false for a server game.</summary>
    public bool IsLocal { get; set; }

    /// <summary>The players who sit at this device.</summary>
    public List<Guid> LocalPlayers { get; set; } = new List<Guid>();

    /// <summary>The players the AI plays.</summary>
    public List<Guid> AiPlayers { get; set; } = new List<Guid>();
}
