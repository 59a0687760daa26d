using System;
using System.Collections.Generic;
using Assets._GarvoVoLibs.Net.SignalRHubs;
using Assets.Scripts.AIBehaveRuntime;
using Assets.Scripts.GameScreen;
using Assets.Scripts.Net;
using garvoVo.BaseLogic.garvoVoMessaging.Signals;
using garvoVo.BaseLogic.garvoVoMessaging.Signals.Games;
using garvoVo.Logic.PXW.AI;
using garvoVo.Logic.PXW.Controller;
using garvoVo.Logic.PXW.Messages.Signals;
using garvoVo.Logic.PXW.Model;
using Newtonsoft.Json.Linq;

/// <summary>
/// The client's message manager. A request of a local game runs the rule in GameLogicController
/// with this object as message manager; in an online game it goes to the server first, and the
/// rule runs here once the server has accepted it (a command of the other player, pushed by the
/// server, runs here the same way). The rules' Display* and InteractionPlacePiece calls are
/// queued and played one after another on MainGameScreenManager, each once the previous one's
/// promise is resolved. When the screen has shown a turn or a placement of a player the AI plays,
/// that player's AI acts.
/// </summary>
public class MessageManager : zfMonoBehaviourSingleton<MessageManager>, IPXWMessageManager
{
    /// <summary>
    /// The screen calls still to play: the id of the game each belongs to, the call, and what to
    /// do (with that game id) once it has been shown, or null.
    /// </summary>
    private readonly Queue<(Guid GameId, Func<Promises.Promise> Show, Action<Guid> After)> displays = new Queue<(Guid, Func<Promises.Promise>, Action<Guid>)>();

    /// <summary>The screen call being played; null when none is.</summary>
    private Promises.Promise playing;

    /// <summary>True while a command pushed by the server runs: it is not sent back.</summary>
    private bool applyingPush;

    /// <summary>
    /// What the server pushed while a pushed buy showed its price, to run in order once the buy's
    /// rule has run; null while no pushed buy is showing its price.
    /// </summary>
    private Queue<(string Name, JObject Signal)> heldPushes;

    /// <summary>The proxy of the game server's hub.</summary>
    public static garvoVoGamePXWHub GameHub { get; } = new garvoVoGamePXWHub();

    static MessageManager()
    {
        GameHub.Pushed += (name, signal) => Instance.ApplyPush(name, signal);
    }

    private static GameHolder<PXWGame, PXWPlayer, PXWStatistics> Holder
    {
        get { return GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance; }
    }

    /// <summary>
    /// Plays the next queued screen call once the previous one has finished; calls queued for a
    /// game that is no longer on screen are dropped.
    /// </summary>
    private void Update()
    {
        if (this.playing != null || this.displays.Count == 0)
        {
            return;
        }

        var next = this.displays.Dequeue();
        if (next.GameId != Holder.CurrentGameGuid)
        {
            return;
        }

        var promise = next.Show();
        this.playing = promise;
        promise.Done(() =>
        {
            if (this.playing == promise)
            {
                this.playing = null;
            }

            if (next.After != null)
            {
                next.After(next.GameId);
            }
        });
    }

    public void DisplayButtonIncome(Guid playerId, int amount, int buttonincomeindex)
    {
        this.Enqueue(() => MainGameScreenManager.Instance.DisplayButtonIncome(playerId, amount, buttonincomeindex));
    }

    public void DisplayButtonExpense(Guid playerId, int amount)
    {
        this.Enqueue(() => MainGameScreenManager.Instance.DisplayButtonExpense(playerId, amount));
    }

    public void DisplayPlacedPiece(Guid playerId, int pieceId, int orientation, bool flipped, Coordinate startCoordinate)
    {
        this.Enqueue(() => MainGameScreenManager.Instance.DisplayPlacedPiece(playerId, pieceId, orientation, flipped, startCoordinate));
    }

    public void DisplayPlayerMoved(Guid playerId, int destination)
    {
        this.Enqueue(() => MainGameScreenManager.Instance.DisplayPlayerMoved(playerId, destination));
    }

    public void DisplayEarnedBonusPiece(Guid playerId, int pieceIndex)
    {
        this.Enqueue(() => MainGameScreenManager.Instance.DisplayEarnedBonusPiece(playerId, pieceIndex));
    }

    public void InteractionPlacePiece(Guid playerId, int pieceIndex, bool moveTimepiece = true)
    {
        this.Enqueue(() => MainGameScreenManager.Instance.InteractionPlacePiece(playerId, pieceIndex, moveTimepiece),
            gameId => this.LetAIPlay(gameId, playerId, true));
    }

    public void DisplayMovedPieceToBack(int pieceID)
    {
        this.Enqueue(() => MainGameScreenManager.Instance.DisplayMovedPieceToBack(pieceID));
    }

    public void DisplayPlayerTurn(Guid playerId)
    {
        this.Enqueue(() => MainGameScreenManager.Instance.DisplayPlayerTurn(playerId),
            gameId => this.LetAIPlay(gameId, playerId, false));
    }

    public void DisplayEarned7x7Bonus(Guid playerId)
    {
        this.Enqueue(() => MainGameScreenManager.Instance.DisplayEarned7x7Bonus(playerId));
    }

    public void DisplayEndGame(Guid winnerid, bool regularwin, bool surrender)
    {
        this.Enqueue(() => MainGameScreenManager.Instance.DisplayEndGame(winnerid, regularwin, surrender));
    }

    /// <summary>
    /// Buys a piece for the player: shows its price first, then runs the rule. A pushed buy holds
    /// the pushes that follow it until then.
    /// </summary>
    public void RequestBuyPiece(Guid playerId, int pieceId)
    {
        var gameId = Holder.CurrentGameGuid;
        var game = Holder.GetCurrentGameData();
        this.Command(gameId, GameHub.BuyPiece, new BuyPieceSignal(playerId, pieceId), () =>
        {
            var pushed = this.applyingPush;
            if (pushed)
            {
                this.heldPushes = new Queue<(string, JObject)>();
            }

            MainGameScreenManager.Instance.ShowPrice(pieceId).Done(() =>
            {
                // The game may have been closed while the price was shown.
                if (Holder.CurrentGameGuid == gameId)
                {
                    this.RunRule(() => GameLogicController.BuyPiece(game.Data, playerId, pieceId, this));
                }

                if (pushed)
                {
                    var held = this.heldPushes;
                    this.heldPushes = null;
                    foreach (var push in held)
                    {
                        this.ApplyPush(push.Name, push.Signal);
                    }
                }
            });
        });
    }

    /// <summary>
    /// Moves the player's token just past the opponent and pays one button per space.
    /// </summary>
    public void RequestAdvanceAndEarn(Guid playerId, IPXWAchievementManager achievementManager)
    {
        var game = Holder.GetCurrentGameData();
        this.Command(game.Data.Id, GameHub.AdvanceAndEarn, new AdvanceAndEarnSignal(playerId),
            () => this.RunRule(() => GameLogicController.AdvanceAndEarn(game.Data, playerId, this, achievementManager)));
    }

    /// <summary>
    /// Places the piece the player has to place.
    /// </summary>
    public void RequestPlacePiece(Guid playerId, int pieceId, int orientation, bool flipped, Coordinate startCoordinate, IPXWAchievementManager achievementManager)
    {
        var game = Holder.GetCurrentGameData();
        this.Command(game.Data.Id, GameHub.PlacePiece, new PlacePieceSignal(playerId, pieceId, orientation, flipped, startCoordinate),
            () => this.RunRule(() => GameLogicController.PlacePiece(game.Data, playerId, pieceId, orientation, flipped, startCoordinate, this, achievementManager)));
    }

    /// <summary>
    /// The player gives up the game gameId; the opponent wins.
    /// </summary>
    public void RequestSurrenderAction(Guid playerId, Guid gameId)
    {
        var game = Holder.Games[gameId];
        this.Command(gameId, GameHub.Surrender, new GuidSignal(playerId),
            () => this.RunRule(() => GameLogicController.Surrender(game.Data, playerId, this)));
    }

    /// <summary>
    /// Closes the game screen and goes back to the menu (true: to the running games); what is
    /// still queued for the closed game is dropped.
    /// </summary>
    public void RequestBackToMenu(bool toRunningGames)
    {
        this.displays.Clear();
        this.playing = null;
        MainGameScreenManager.Instance.EndGame(toRunningGames);
    }

    private void Enqueue(Func<Promises.Promise> show, Action<Guid> after = null)
    {
        this.displays.Enqueue((Holder.CurrentGameGuid, show, after));
    }

    /// <summary>
    /// Runs a rule; a refused command (the rule throws) is logged and changes nothing else.
    /// </summary>
    private void RunRule(Action rule)
    {
        try
        {
            rule();
        }
        catch (Exception e)
        {
            _GarvoVoLibs.Db.Log("Command refused: " + e.Message);
        }
    }

    /// <summary>
    /// Runs a command's local part at once in a local game (or for a command the server pushed);
    /// in an online game sends the command to the server first and runs it once accepted, if the
    /// game is still on screen.
    /// </summary>
    private void Command<TSignal>(Guid gameId, Func<TSignal, Promises.Promise<GameCommandReplySignal>> send, TSignal signal, Action local)
        where TSignal : garvoVoBaseSignal<TSignal>
    {
        if (Holder.Games[gameId].IsLocal || this.applyingPush)
        {
            local();
            return;
        }

        signal.GameId = gameId;
        send(signal).Done(reply =>
        {
            if (!reply.Accepted)
            {
                _GarvoVoLibs.Db.Log("Command refused: " + reply.Reason);
            }
            else if (Holder.CurrentGameGuid == gameId)
            {
                local();
            }
        });
    }

    /// <summary>
    /// A command or chat line of the other player, pushed by the server, for the game on screen:
    /// runs as the same request here, in the order the pushes arrive. Pushes for other games are
    /// left out (they are fetched anew when opened).
    /// </summary>
    private void ApplyPush(string name, JObject signal)
    {
        if (this.heldPushes != null)
        {
            this.heldPushes.Enqueue((name, signal));
            return;
        }

        var game = Holder.GetCurrentGameData();
        if (game == null || signal.GetValue("GameId", StringComparison.OrdinalIgnoreCase).ToObject<Guid>() != game.Data.Id)
        {
            return;
        }

        this.applyingPush = true;
        try
        {
            switch (name)
            {
                case "AdvanceAndEarn":
                    this.RequestAdvanceAndEarn(signal.ToObject<AdvanceAndEarnSignal>().PlayerId, null);
                    break;
                case "BuyPiece":
                    var buy = signal.ToObject<BuyPieceSignal>();
                    this.RequestBuyPiece(buy.PlayerId, buy.PieceId);
                    break;
                case "PlacePiece":
                    var place = signal.ToObject<PlacePieceSignal>();
                    this.RequestPlacePiece(place.PlayerId, place.PieceId, place.Orientation, place.Flipped, place.Coordinate, null);
                    break;
                case "Surrender":
                    this.RequestSurrenderAction(signal.ToObject<GuidSignal>().Id, game.Data.Id);
                    break;
                case "Chat":
                    var line = signal.ToObject<ChatMessage>();
                    GameChatManager.Instance.AddChat(line.Message, line.Sender == game.Data.PlayerTwoID ? 1 : 0, game.Data.Players[line.Sender].Name);
                    break;
            }
        }
        finally
        {
            this.applyingPush = false;
        }
    }

    /// <summary>
    /// After the screen has shown a turn (place false) or a placement (place true) of playerId:
    /// if the AI plays that player and the game is still on screen, not ended and that player is
    /// still on turn, the player's AI acts.
    /// </summary>
    private void LetAIPlay(Guid gameId, Guid playerId, bool place)
    {
        var game = Holder.GetCurrentGameData();
        var ais = AIHolder<IAIObject<IpxwAI>, IpxwAI>.Instance;
        if (game == null || Holder.CurrentGameGuid != gameId || game.Data.MetaGameInfos.GameEnded
            || game.Data.CurrentPlayer != playerId || (!game.AiPlayers.Contains(playerId) && !ais.AlwaysAI))
        {
            return;
        }

        var ai = ais.AIObjects[playerId].AI;
        if (place)
        {
            ai.DoPlacePiece(game.Data, game.Data.Players[playerId], this);
        }
        else
        {
            ai.DoPlayerTurn(game.Data, game.Data.Players[playerId], this);
        }
    }
}
