using System;
using System.Collections.Generic;
using Assets.Scripts.AIBehaveRuntime;
using Assets.Scripts.GameScreen;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.Logic.PXW.AI;
using garvoVo.Logic.PXW.Controller;
using garvoVo.Logic.PXW.Model;
using I2.Loc;
using UnityEngine;

/// <summary>
/// The game's menu and the start of the game: its buttons start a local game against the AI, a
/// local game of two players at this device, and the tutorial. The scene wires the buttons to
/// AIGameClicked, TwoPlayerGameClicked and TutorialClicked.
/// </summary>
public class PXWMenuScreenManager : MenuScreenManagerBase<PXWGame, PXWPlayer, PXWStatistics>
{
    /// <summary>The level of the AI in local games and in the tutorial.</summary>
    public PXWAILevel AILevel = PXWAILevel.Easy;

    /// <summary>The time for a turn of a new game.</summary>
    public int TurnTimeInMinutes = 1440;

    /// <summary>Starts a local game of the player against the AI.</summary>
    public void AIGameClicked()
    {
        this.StartLocalGame(ScriptLocalization.Get("Player 1"), ScriptLocalization.Get("Computer"), true, false);
    }

    /// <summary>Starts a local game of two players at this device.</summary>
    public void TwoPlayerGameClicked()
    {
        this.StartLocalGame(ScriptLocalization.Get("Player 1"), ScriptLocalization.Get("Player 2"), false, false);
    }

    /// <summary>Starts the tutorial: a local game of the player against the AI.</summary>
    public void TutorialClicked()
    {
        this.StartLocalGame(ScriptLocalization.Get("Player 1"), ScriptLocalization.Get("Computer"), true, true);
    }

    /// <summary>Opens a game held by GameHolder where it stands.</summary>
    /// <param name="gameId">The game's id.</param>
    public override void OpenGame(Guid gameId)
    {
        this.ShowGame(gameId, false);
    }

    /// <summary>A game is running until it has ended.</summary>
    protected override bool IsRunning(PXWGame game)
    {
        return !game.MetaGameInfos.GameEnded;
    }

    /// <summary>The names of both players.</summary>
    protected override string GameTitle(PXWGame game)
    {
        return string.Format(ScriptLocalization.Get("Versus"), game.Players[game.PlayerOneID].Name, game.Players[game.PlayerTwoID].Name);
    }

    /// <summary>
    /// Creates and starts a local game and opens it. Player one plays at this device and moves
    /// first; player two plays here too, or is played by the AI.
    /// </summary>
    private void StartLocalGame(string playerOneName, string playerTwoName, bool playerTwoIsAI, bool tutorial)
    {
        var playerOneId = Guid.NewGuid();
        var playerTwoId = Guid.NewGuid();
        var game = GameLogicController.CreateNewGame(GameType.Local, playerOneName, playerTwoName, playerOneId, playerTwoId, Guid.NewGuid(), this.TurnTimeInMinutes);
        new GameLogicController().StartGame(game);

        var gameData = new GameData<PXWGame, PXWPlayer, PXWStatistics>
        {
            Data = game,
            IsLocal = true,
            LocalPlayers = new List<Guid> { playerOneId },
            AiPlayers = new List<Guid>()
        };
        if (playerTwoIsAI)
        {
            game.Players[playerTwoId].IsAI = true;
            gameData.AiPlayers.Add(playerTwoId);
        }
        else
        {
            gameData.LocalPlayers.Add(playerTwoId);
        }

        zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance.Games[game.Id] = gameData;
        this.ShowGame(game.Id, tutorial);
    }

    /// <summary>
    /// Makes a held game current, gives its AI players their AI, hides the menu and opens the
    /// game screen; then shows the turn (or the pending placement) the game stands at.
    /// </summary>
    private void ShowGame(Guid gameId, bool tutorial)
    {
        var holder = zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance;
        var gameData = holder.Games[gameId];
        var game = gameData.Data;

        var aiHolder = zfMonoBehaviourSingleton<AIHolder<IAIObject<IpxwAI>, IpxwAI>>.Instance;
        foreach (var playerId in game.Players.Keys)
        {
            if (aiHolder.AlwaysAI || gameData.AiPlayers.Contains(playerId))
            {
                aiHolder.AIObjects[playerId] = new PXWAIObject(this.AILevel);
            }
        }

        holder.CurrentGameGuid = gameId;
        this.HideMenu();

        var screen = MainGameScreenManager.Instance;
        screen.gameObject.SetActive(true);
        screen.InitGameScreen(false, tutorial, gameId).Done(() => screen.DoPatchAnimation().Done(() =>
        {
            // The tutorial shows its first step from InitGameScreen and lets its steps enable
            // buying, so no turn is shown here (InitGameScreen: "no DisplayPlayerTurn call
            // precedes the first step").
            if (tutorial)
            {
                return;
            }

            if (game.PieceToPlace > -1)
            {
                MessageManager.Instance.InteractionPlacePiece(game.CurrentPlayer, game.PieceToPlace, true);
            }
            else
            {
                MessageManager.Instance.DisplayPlayerTurn(game.CurrentPlayer);
            }
        }));
    }
}
