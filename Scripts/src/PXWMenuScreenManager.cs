using System;
using System.Collections.Generic;
using Assets.Scripts.AIBehaveRuntime;
using Assets.Scripts.GameScreen;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.BaseLogic.garvoVoMessaging.Signals;
using garvoVo.BaseLogic.MatchMaking;
using garvoVo.BaseLogic.Social;
using garvoVo.Logic.PXW.AI;
using garvoVo.Logic.PXW.Controller;
using garvoVo.Logic.PXW.Model;
using I2.Loc;
using UnifiedIO;
using UnityEngine;

/// <summary>
/// The game's menu and the start of the game: its buttons start a local game against the AI, a
/// local game of two players at this device, the tutorial, and an online game against another
/// user; and list this user's online games from the server. The scene wires the buttons to
/// AIGameClicked, TwoPlayerGameClicked, TutorialClicked, OnlineGameClicked and OnlineGamesClicked.
/// </summary>
public class PXWMenuScreenManager : MenuScreenManagerBase<PXWGame, PXWPlayer, PXWStatistics>
{
    /// <summary>The level of the AI in local games and in the tutorial.</summary>
    public PXWAILevel AILevel = PXWAILevel.Easy;

    /// <summary>The time for a turn of a new game.</summary>
    public int TurnTimeInMinutes = 1440;

    /// <summary>The id of the user to play an online game against (inspector/input value).</summary>
    public string OpponentId = "";

    /// <summary>The start: holds the saved local games, then shows the menu.</summary>
    public override void Start()
    {
        this.HoldSavedGames();
        base.Start();
    }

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

    /// <summary>Starts an online game of this user (player one) against the user OpponentId on the server.</summary>
    public void OnlineGameClicked()
    {
        var me = zfMonoBehaviourSingleton<AccountInformationHolder>.Instance.Id;
        var opponent = new Guid(this.OpponentId);
        var description = new CustomGameDescription
        {
            GameId = Guid.NewGuid(),
            GameType = GameType.Online,
            TurnTimeInMinutes = this.TurnTimeInMinutes,
            Invitees = new List<Guid> { me, opponent },
            SortedPlayerNamePairs = new List<PlayerIdNamePic>
            {
                new PlayerIdNamePic { Id = me, Name = ScriptLocalization.Get("Player 1") },
                new PlayerIdNamePic { Id = opponent, Name = ScriptLocalization.Get("Player 2") }
            }
        };
        MessageManager.GameHub.CreateGame(description).Done(reply =>
        {
            this.HoldOnlineGame(reply.Game);
            this.ShowGame(reply.Game.Id, false);
        });
    }

    /// <summary>Fetches this user's online games from the server and shows the running games.</summary>
    public void OnlineGamesClicked()
    {
        var me = zfMonoBehaviourSingleton<AccountInformationHolder>.Instance.Id;
        MessageManager.GameHub.MyGames(new GuidSignal(me)).Done(reply =>
        {
            foreach (var game in reply.Games)
            {
                this.HoldOnlineGame(game);
            }

            this.RunningClicked();
        });
    }

    /// <summary>Opens a game held by GameHolder where it stands; an online game is fetched anew first.</summary>
    /// <param name="gameId">The game's id.</param>
    public override void OpenGame(Guid gameId)
    {
        var gameData = zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance.Games[gameId];
        if (gameData.IsLocal)
        {
            this.ShowGame(gameId, false);
            return;
        }

        MessageManager.GameHub.GetGame(new GuidSignal(gameId)).Done(reply =>
        {
            gameData.Data = reply.Game;
            this.ShowGame(gameId, false);
        });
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

    /// <summary>Holds an online game of this user: IsLocal false, this user its local player.</summary>
    private void HoldOnlineGame(PXWGame game)
    {
        zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance.Games[game.Id] = new GameData<PXWGame, PXWPlayer, PXWStatistics>
        {
            Data = game,
            IsLocal = false,
            LocalPlayers = new List<Guid> { zfMonoBehaviourSingleton<AccountInformationHolder>.Instance.Id }
        };
    }

    /// <summary>
    /// Holds each local game that MainGameScreenManager.SaveLocalGame wrote under /games as a local
    /// game: its players with IsAI are played by the AI, the others sit at this device.
    /// </summary>
    private void HoldSavedGames()
    {
        const string directory = "/games";
        Directory.Create(directory);
        foreach (var path in Directory.GetFiles(directory))
        {
            var game = JsonHelper.Deserialize<PXWGame>(File.ReadText(path));
            var gameData = new GameData<PXWGame, PXWPlayer, PXWStatistics> { Data = game, IsLocal = true };
            foreach (var player in game.Players.Values)
            {
                (player.IsAI ? gameData.AiPlayers : gameData.LocalPlayers).Add(player.Id);
            }

            zfMonoBehaviourSingleton<GameHolder<PXWGame, PXWPlayer, PXWStatistics>>.Instance.Games[game.Id] = gameData;
        }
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
                // The rebuilt circle already has the marker just before the pieces on offer: it does not move again.
                // It shows the piece in its base orientation, so the game's piece is brought back to it.
                PieceController.ResetOrientation(game.AllPieces[game.PieceToPlace]);
                // A bonus piece is rebuilt on its space of the time track: it comes to the board as when it was earned.
                if (game.PieceToPlace >= 1000)
                {
                    MessageManager.Instance.DisplayEarnedBonusPiece(game.CurrentPlayer, game.PieceToPlace);
                }

                MessageManager.Instance.InteractionPlacePiece(game.CurrentPlayer, game.PieceToPlace, false);
            }
            else
            {
                MessageManager.Instance.DisplayPlayerTurn(game.CurrentPlayer);
            }
        }));
    }
}
