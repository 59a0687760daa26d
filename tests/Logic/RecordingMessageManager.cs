/*
 * Stands in for the message manager the game logic reports to. Every display call becomes a short
 * string in Calls, which tests compare against expected sequences. Every request is held back and
 * replaced by the next one, so only the most recent request is kept. Apply runs that request
 * through GameLogicController with this same manager, which means the messages it sends are
 * recorded as well.
 */
using System;
using System.Collections.Generic;
using garvoVo.Logic.PXW.Controller;
using garvoVo.Logic.PXW.Model;

namespace Tests.Logic
{
    /// <summary>
    /// Records the messages the logic sends and keeps the last request, which Apply runs through
    /// GameLogicController as the client does in a local game.
    /// </summary>
    public class RecordingMessageManager : IPXWMessageManager
    {
        /// <summary>
        /// The strings leave out player IDs except in Turn and End, so tests can compare them
        /// against literal text.
        /// </summary>
        public readonly List<string> Calls = new List<string>();
        /// <summary>
        /// The kind of the last request: Buy, Advance or Place.
        /// </summary>
        public string Request;
        /// <summary>
        /// The piece of the last request, or -1 for an advance.
        /// </summary>
        public int RequestPiece;
        /// <summary>
        /// The kept request, run later by Apply.
        /// </summary>
        private Action<PXWGame> request;

        public void DisplayButtonIncome(Guid playerId, int amount, int buttonincomeindex) => Calls.Add($"Income {amount} {buttonincomeindex}");
        public void DisplayButtonExpense(Guid playerId, int amount) => Calls.Add($"Expense {amount}");
        public void DisplayPlacedPiece(Guid playerId, int pieceId, int orientation, bool flipped, Coordinate startCoordinate) => Calls.Add($"Placed {pieceId} {orientation} {flipped}");
        public void DisplayPlayerMoved(Guid playerId, int destination) => Calls.Add($"Moved {destination}");
        public void DisplayEarnedBonusPiece(Guid playerId, int pieceIndex) => Calls.Add($"BonusPiece {pieceIndex}");
        public void InteractionPlacePiece(Guid playerId, int pieceIndex, bool moveTimepiece = true) => Calls.Add($"Place {pieceIndex}");
        public void DisplayMovedPieceToBack(int pieceID) => Calls.Add($"ToBack {pieceID}");
        public void DisplayPlayerTurn(Guid playerId) => Calls.Add($"Turn {playerId}");
        public void DisplayEarned7x7Bonus(Guid playerId) => Calls.Add("7x7");
        public void DisplayEndGame(Guid winnerid, bool regularwin, bool surrender) => Calls.Add($"End {winnerid} {regularwin} {surrender}");

        public void RequestBuyPiece(Guid playerId, int pieceId) =>
            Keep("Buy", pieceId, g => GameLogicController.BuyPiece(g, playerId, pieceId, this));

        public void RequestAdvanceAndEarn(Guid playerId, IPXWAchievementManager achievementManager) =>
            Keep("Advance", -1, g => GameLogicController.AdvanceAndEarn(g, playerId, this, achievementManager));

        public void RequestPlacePiece(Guid playerId, int pieceId, int orientation, bool flipped, Coordinate startCoordinate, IPXWAchievementManager achievementManager) =>
            Keep("Place", pieceId, g => GameLogicController.PlacePiece(g, playerId, pieceId, orientation, flipped, startCoordinate, this, achievementManager));

        /// <summary>
        /// Each request overwrites the one before it, so the AI tests read the single answer given
        /// to one prompt.
        /// </summary>
        private void Keep(string name, int pieceId, Action<PXWGame> action)
        {
            Request = name;
            RequestPiece = pieceId;
            request = action;
        }

        /// <summary>
        /// Runs the last request on the game.
        /// </summary>
        public void Apply(PXWGame game) => request(game);
    }
}
