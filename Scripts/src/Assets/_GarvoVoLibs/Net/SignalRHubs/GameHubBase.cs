using System;
using System.Collections.Generic;
using garvoVo.BaseLogic.garvoVoMessaging.Signals;
using garvoVo.BaseLogic.garvoVoMessaging.Signals.Games;
using garvoVo.BaseLogic.MatchMaking;
using garvoVo.BaseLogic.Profile;
using Newtonsoft.Json.Linq;
using Promises;

namespace Assets._GarvoVoLibs.Net.SignalRHubs
{
    /// <summary>
    /// Client proxy for a game server hub: the calls every game shares (its games, chat, surrender,
    /// friendship). Each call returns a promise of the server's reply, resolved during a frame.
    /// </summary>
    public class GameHubBase<TGameReply, TMyGamesReply> : ISignalRHub
    {
        public GameHubBase(string hubName)
        {
            this.HubName = hubName;
        }

        public string HubName { get; private set; }

        /// <summary>
        /// A command or chat line the server pushes from another connection of a game: the hub
        /// method's name ("BuyPiece", ..., "Surrender", "Chat") and its signal. Raised during a frame.
        /// </summary>
        public event Action<string, JObject> Pushed;

        public void OnPushed(string name, JObject signal)
        {
            if (this.Pushed != null)
            {
                this.Pushed(name, signal);
            }
        }

        public Promise<TGameReply> CreateGame(CustomGameDescription description)
        {
            return garvoVoSignalRHubRunner.Execute<TGameReply, CustomGameDescription>(this, "CreateGame", description, Guid.NewGuid());
        }

        /// <summary>
        /// The game signal.Id.
        /// </summary>
        public Promise<TGameReply> GetGame(GuidSignal signal)
        {
            return garvoVoSignalRHubRunner.Execute<TGameReply, GuidSignal>(this, "GetGame", signal, Guid.NewGuid());
        }

        /// <summary>
        /// The games of the user signal.Id.
        /// </summary>
        public Promise<TMyGamesReply> MyGames(GuidSignal signal)
        {
            return garvoVoSignalRHubRunner.Execute<TMyGamesReply, GuidSignal>(this, "MyGames", signal, Guid.NewGuid());
        }

        /// <summary>
        /// The player signal.Id gives up the game signal.GameId.
        /// </summary>
        public Promise<GameCommandReplySignal> Surrender(GuidSignal signal)
        {
            return garvoVoSignalRHubRunner.Execute<GameCommandReplySignal, GuidSignal>(this, "Surrender", signal, Guid.NewGuid());
        }

        public Promise<ChatThreadReplySignal> RequestChatThreadForGame(GuidSignal signal)
        {
            return garvoVoSignalRHubRunner.Execute<ChatThreadReplySignal, GuidSignal>(this, "RequestChatThreadForGame", signal, Guid.NewGuid());
        }

        public Promise<GameCommandReplySignal> SendChatMessage(ChatMessage message)
        {
            return garvoVoSignalRHubRunner.Execute<GameCommandReplySignal, ChatMessage>(this, "SendChatMessage", message, Guid.NewGuid());
        }

        /// <summary>
        /// The friendships of the user signal.Id, keyed by the friend's id.
        /// </summary>
        public Promise<Dictionary<Guid, FriendInfo>> Friends(GuidSignal signal)
        {
            return garvoVoSignalRHubRunner.Execute<Dictionary<Guid, FriendInfo>, GuidSignal>(this, "Friends", signal, Guid.NewGuid());
        }

        /// <summary>
        /// info.UserId asks info.FriendId for friendship.
        /// </summary>
        public Promise<GameCommandReplySignal> AskFriendship(FriendInfo info)
        {
            return garvoVoSignalRHubRunner.Execute<GameCommandReplySignal, FriendInfo>(this, "AskFriendship", info, Guid.NewGuid());
        }

        /// <summary>
        /// info.UserId accepts (info.AcceptedSelf) or rejects info.FriendId's request.
        /// </summary>
        public Promise<GameCommandReplySignal> AnswerFriendship(FriendInfo info)
        {
            return garvoVoSignalRHubRunner.Execute<GameCommandReplySignal, FriendInfo>(this, "AnswerFriendship", info, Guid.NewGuid());
        }
    }
}
