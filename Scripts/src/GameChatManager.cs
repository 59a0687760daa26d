using System;
using System.Collections.Generic;
using Assets._GarvoVoLibs.Net.SignalRHubs;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The chat panel of an online game: the lines of the game's chat, and the marker on the chat
/// button when a line arrives while the panel is closed, and sending a line to the server (the
/// scene wires the input's submit to Send).
/// </summary>
public class GameChatManager : zfMonoBehaviourSingleton<GameChatManager>
{
    /// <summary>Marks the chat button when unread lines arrived.</summary>
    public Image AvailableCharMessageImage;

    /// <summary>The chat button; its Animator's bool "Running" plays while unread lines wait.</summary>
    public GameObject ChatButton;

    /// <summary>Whether the chat panel is open (kept by the game screen).</summary>
    public bool Shown;

    /// <summary>Parent of the chat lines.</summary>
    public Transform LineParent;

    /// <summary>A chat line, with a Text in it.</summary>
    public GameObject LinePrefab;

    /// <summary>The colour of each seat's lines: 0 player one, 1 player two.</summary>
    public Color[] SeatColors;

    /// <summary>The controls to write a line, shown when the local player may send.</summary>
    public GameObject SendControls;

    private readonly List<GameObject> lines = new List<GameObject>();

    /// <summary>The local player's name.</summary>
    public string PlayerName { get; private set; }

    /// <summary>The game whose chat this is.</summary>
    public Guid GameId { get; private set; }

    /// <summary>The local player's seat: 0 player one, 1 player two.</summary>
    public int LocalPlayerIndex { get; private set; }

    /// <summary>The local player's id.</summary>
    public Guid LocalPlayerId { get; private set; }

    /// <summary>Sets the chat up for the local player of a game.</summary>
    /// <param name="playerName">The local player's name.</param>
    /// <param name="gameId">The game.</param>
    /// <param name="localPlayerIndex">The local player's seat: 0 player one, 1 player two.</param>
    /// <param name="canSend">Whether the local player may write.</param>
    /// <param name="localPlayerId">The local player's id.</param>
    public void Setup(string playerName, Guid gameId, int localPlayerIndex, bool canSend, Guid localPlayerId)
    {
        this.PlayerName = playerName;
        this.GameId = gameId;
        this.LocalPlayerIndex = localPlayerIndex;
        this.LocalPlayerId = localPlayerId;
        this.SendControls.SetActive(canSend);
    }

    /// <summary>Sends a line of the local player to the game's chat; it shows once the server has it.</summary>
    /// <param name="message">The text.</param>
    public void Send(string message)
    {
        var line = new ChatMessage { GameId = this.GameId, Sender = this.LocalPlayerId, Message = message };
        MessageManager.GameHub.SendChatMessage(line).Done(reply =>
        {
            if (reply.Accepted)
            {
                this.AddChat(message, this.LocalPlayerIndex, this.PlayerName);
            }
        });
    }

    /// <summary>Removes all lines.</summary>
    public void Clear()
    {
        foreach (var line in this.lines)
        {
            Destroy(line);
        }

        this.lines.Clear();
    }

    /// <summary>Adds a line, coloured by the sender's seat; marks the chat button while the panel is closed.</summary>
    /// <param name="message">The text.</param>
    /// <param name="playerIndex">The sender's seat: 0 player one, 1 player two.</param>
    /// <param name="playerName">The sender's name.</param>
    public void AddChat(string message, int playerIndex, string playerName)
    {
        var line = Instantiate(this.LinePrefab);
        line.transform.SetParent(this.LineParent, false);
        var text = line.GetComponentInChildren<Text>();
        text.text = playerName + ": " + message;
        text.color = this.SeatColors[playerIndex];
        this.lines.Add(line);

        if (!this.Shown)
        {
            this.AvailableCharMessageImage.gameObject.SetActive(true);
            this.ChatButton.GetComponent<Animator>().SetBool("Running", true);
        }
    }
}
