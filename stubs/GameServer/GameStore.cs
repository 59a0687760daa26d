// Stand-in for the game server's storage: games, chat threads and friendships kept in memory only,
// plus the server-side message manager of the rules, which displays nothing.
using System;
using System.Collections.Generic;
using garvoVo.BaseLogic.Profile;
using garvoVo.Logic.PXW.Controller;
using garvoVo.Logic.PXW.Model;

namespace GameServer
{
    /// <summary>
    /// One chat line of a game, as the client sends and receives it.
    /// </summary>
    public class ChatMessage
    {
        public Guid GameId { get; set; }
        public Guid Sender { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// The server's state; every access holds Lock.
    /// </summary>
    public static class GameStore
    {
        public static readonly object Lock = new object();
        public static readonly Dictionary<Guid, PXWGame> Games = new Dictionary<Guid, PXWGame>();
        public static readonly Dictionary<Guid, List<ChatMessage>> Chats = new Dictionary<Guid, List<ChatMessage>>();

        /// <summary>
        /// Keyed by (UserId, FriendId): UserId's side of the friendship.
        /// </summary>
        public static readonly Dictionary<(Guid, Guid), FriendInfo> Friendships = new Dictionary<(Guid, Guid), FriendInfo>();

        public static readonly SilentMessageManager Silent = new SilentMessageManager();
    }

    /// <summary>
    /// The rules' message manager on the server: there is no screen, so it shows nothing.
    /// </summary>
    public class SilentMessageManager : IPXWMessageManager
    {
        public void DisplayButtonIncome(Guid playerId, int amount, int buttonincomeindex) { }
        public void DisplayButtonExpense(Guid playerId, int amount) { }
        public void DisplayPlacedPiece(Guid playerId, int pieceId, int orientation, bool flipped, Coordinate startCoordinate) { }
        public void DisplayPlayerMoved(Guid playerId, int destination) { }
        public void DisplayEarnedBonusPiece(Guid playerId, int pieceIndex) { }
        public void InteractionPlacePiece(Guid playerId, int pieceIndex, bool moveTimepiece = true) { }
        public void DisplayMovedPieceToBack(int pieceID) { }
        public void DisplayPlayerTurn(Guid playerId) { }
        public void DisplayEarned7x7Bonus(Guid playerId) { }
        public void RequestBuyPiece(Guid playerId, int pieceId) { }
        public void RequestAdvanceAndEarn(Guid playerId, IPXWAchievementManager achievementManager) { }
        public void RequestPlacePiece(Guid playerId, int pieceId, int orientation, bool flipped, Coordinate startCoordinate, IPXWAchievementManager achievementManager) { }
        public void DisplayEndGame(Guid winnerid, bool regularwin, bool surrender) { }
    }
}
