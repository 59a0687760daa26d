// Stand-in for the game server's hub "garvoVoGamePXWHub": creates and serves online games, applies each
// command with the game's own rules (GameLogicController), answers whether it was accepted and pushes
// accepted commands and chat lines to the game's other connections ("Push", name, signal).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using garvoVo.BaseLogic.garvoVoMessaging.Signals;
using garvoVo.BaseLogic.garvoVoMessaging.Signals.Games;
using garvoVo.BaseLogic.MatchMaking;
using garvoVo.BaseLogic.Profile;
using garvoVo.Logic.PXW.Controller;
using garvoVo.Logic.PXW.Messages.Signals;
using garvoVo.Logic.PXW.Model;
using Microsoft.AspNetCore.SignalR;

namespace GameServer
{
    /// <summary>
    /// The hub; a connection joins a game's group when it creates, fetches, lists or plays the game.
    /// </summary>
    public class garvoVoGamePXWHub : Hub
    {
        public async Task<GameReplySignal<PXWGame>> CreateGame(CustomGameDescription description)
        {
            var controller = new GameLogicController();
            PXWGame game = controller.CreateNewGame(description);
            controller.StartGame(game);
            lock (GameStore.Lock)
            {
                GameStore.Games[game.Id] = game;
                GameStore.Chats[game.Id] = new List<ChatMessage>();
            }
            await this.Groups.AddToGroupAsync(this.Context.ConnectionId, game.Id.ToString());
            return new GameReplySignal<PXWGame> { Game = game };
        }

        public async Task<GameReplySignal<PXWGame>> GetGame(GuidSignal signal)
        {
            await this.Groups.AddToGroupAsync(this.Context.ConnectionId, signal.Id.ToString());
            lock (GameStore.Lock)
            {
                PXWGame game;
                GameStore.Games.TryGetValue(signal.Id, out game);
                return new GameReplySignal<PXWGame> { Game = game };
            }
        }

        /// <summary>
        /// The games the user signal.Id plays in.
        /// </summary>
        public async Task<MyGamesReplySignal<PXWGame>> MyGames(GuidSignal signal)
        {
            List<PXWGame> games;
            lock (GameStore.Lock)
            {
                games = GameStore.Games.Values.Where(g => g.Players.ContainsKey(signal.Id)).ToList();
            }
            foreach (PXWGame game in games)
            {
                await this.Groups.AddToGroupAsync(this.Context.ConnectionId, game.Id.ToString());
            }
            return new MyGamesReplySignal<PXWGame> { Games = games };
        }

        public Task<GameCommandReplySignal> AdvanceAndEarn(AdvanceAndEarnSignal signal)
        {
            return this.Apply("AdvanceAndEarn", signal, signal.GameId, game => GameLogicController.AdvanceAndEarn(game, signal.PlayerId, GameStore.Silent, null));
        }

        public Task<GameCommandReplySignal> BuyPiece(BuyPieceSignal signal)
        {
            return this.Apply("BuyPiece", signal, signal.GameId, game => GameLogicController.BuyPiece(game, signal.PlayerId, signal.PieceId, GameStore.Silent));
        }

        public Task<GameCommandReplySignal> PlacePiece(PlacePieceSignal signal)
        {
            return this.Apply("PlacePiece", signal, signal.GameId, game => GameLogicController.PlacePiece(game, signal.PlayerId, signal.PieceId, signal.Orientation, signal.Flipped, signal.Coordinate, GameStore.Silent, null));
        }

        /// <summary>
        /// The player signal.Id gives up the game signal.GameId.
        /// </summary>
        public Task<GameCommandReplySignal> Surrender(GuidSignal signal)
        {
            return this.Apply("Surrender", signal, signal.GameId, game => GameLogicController.Surrender(game, signal.Id, GameStore.Silent));
        }

        public async Task<GameCommandReplySignal> SendChatMessage(ChatMessage message)
        {
            lock (GameStore.Lock)
            {
                if (!GameStore.Chats.ContainsKey(message.GameId))
                {
                    return new GameCommandReplySignal { Accepted = false, Reason = "Unknown game" };
                }
                GameStore.Chats[message.GameId].Add(message);
            }
            await this.Clients.OthersInGroup(message.GameId.ToString()).SendAsync("Push", "Chat", message);
            return new GameCommandReplySignal { Accepted = true };
        }

        public async Task<object> RequestChatThreadForGame(GuidSignal signal)
        {
            await this.Groups.AddToGroupAsync(this.Context.ConnectionId, signal.Id.ToString());
            lock (GameStore.Lock)
            {
                List<ChatMessage> lines;
                GameStore.Chats.TryGetValue(signal.Id, out lines);
                return new { ChatThread = new { ChatMessages = lines == null ? new List<ChatMessage>() : lines.ToList() } };
            }
        }

        /// <summary>
        /// The friendships of the user signal.Id, keyed by the friend's id.
        /// </summary>
        public Dictionary<Guid, FriendInfo> Friends(GuidSignal signal)
        {
            lock (GameStore.Lock)
            {
                return GameStore.Friendships.Values.Where(f => f.UserId == signal.Id).ToDictionary(f => f.FriendId);
            }
        }

        /// <summary>
        /// UserId asks FriendId for friendship: accepted on UserId's side, open on the other.
        /// </summary>
        public GameCommandReplySignal AskFriendship(FriendInfo info)
        {
            lock (GameStore.Lock)
            {
                GameStore.Friendships[(info.UserId, info.FriendId)] = new FriendInfo { UserId = info.UserId, FriendId = info.FriendId, AcceptedSelf = true };
                if (!GameStore.Friendships.ContainsKey((info.FriendId, info.UserId)))
                {
                    GameStore.Friendships[(info.FriendId, info.UserId)] = new FriendInfo { UserId = info.FriendId, FriendId = info.UserId, AcceptedSelf = false };
                }
            }
            return new GameCommandReplySignal { Accepted = true };
        }

        /// <summary>
        /// UserId accepts (AcceptedSelf) or rejects FriendId's request; a rejection ends the friendship.
        /// </summary>
        public GameCommandReplySignal AnswerFriendship(FriendInfo info)
        {
            lock (GameStore.Lock)
            {
                FriendInfo own;
                if (!GameStore.Friendships.TryGetValue((info.UserId, info.FriendId), out own))
                {
                    return new GameCommandReplySignal { Accepted = false, Reason = "No friendship request" };
                }
                own.AcceptedSelf = info.AcceptedSelf;
                if (!info.AcceptedSelf)
                {
                    GameStore.Friendships.Remove((info.UserId, info.FriendId));
                    GameStore.Friendships.Remove((info.FriendId, info.UserId));
                }
            }
            return new GameCommandReplySignal { Accepted = true };
        }

        /// <summary>
        /// Runs a rule on the stored game; a rule's exception refuses the command with its message.
        /// </summary>
        private async Task<GameCommandReplySignal> Apply(string name, object signal, Guid gameId, Action<PXWGame> rule)
        {
            lock (GameStore.Lock)
            {
                PXWGame game;
                if (!GameStore.Games.TryGetValue(gameId, out game))
                {
                    return new GameCommandReplySignal { Accepted = false, Reason = "Unknown game" };
                }
                try
                {
                    rule(game);
                }
                catch (Exception e)
                {
                    return new GameCommandReplySignal { Accepted = false, Reason = e.Message };
                }
            }
            await this.Groups.AddToGroupAsync(this.Context.ConnectionId, gameId.ToString());
            await this.Clients.OthersInGroup(gameId.ToString()).SendAsync("Push", name, signal);
            return new GameCommandReplySignal { Accepted = true };
        }
    }
}
