using garvoVo.BaseLogic.BaseController;
using garvoVo.Logic.PXW.Controller;
using System;

namespace garvoVo.Logic.PXW.Model
{
    /// <summary>
    /// Game-specific messages: Display methods report events to the client, Request methods carry a
    /// player's chosen action.
    /// </summary>
    public interface IPXWMessageManager : IMessageManagerBase
    {
        /// <summary>
        /// Called, when player earned some buttons
        /// </summary>
        /// <param name="playerId">player id</param>
        /// <param name="amount">amount earned</param>
        /// <param name="buttonincomeindex">the index at where the player earned the buttons</param>
        void DisplayButtonIncome(Guid playerId, int amount, int buttonincomeindex);

        /// <summary>
        /// Called, when player spent some buttons
        /// </summary>
        /// <param name="playerId">player id</param>
        /// <param name="amount">amount spent</param>
        void DisplayButtonExpense(Guid playerId, int amount);
        /// <summary>
        /// Orientation and flipped follow the AI's convention: clockwise turns when unflipped,
        /// counter-clockwise turns after flipping.
        /// </summary>
        void DisplayPlacedPiece(Guid playerId, int pieceId, int orientation, bool flipped, Coordinate startCoordinate);
        void DisplayPlayerMoved(Guid playerId, int destination);
 
        void DisplayEarnedBonusPiece(Guid playerId, int pieceIndex);
        /// <summary>
        /// moveTimepiece defaults to true.
        /// </summary>
        void InteractionPlacePiece(Guid playerId, int pieceIndex, bool moveTimepiece=true);
        void DisplayMovedPieceToBack(int pieceID);
        void DisplayPlayerTurn(Guid playerId);
        void DisplayEarned7x7Bonus(Guid playerId);
        void RequestBuyPiece(Guid playerId, int pieceId);
        /// <summary>
        /// The AI passes null as the achievement manager, so AI actions are requested without an
        /// achievement manager.
        /// </summary>
        void RequestAdvanceAndEarn(Guid playerId, IPXWAchievementManager achievementManager);
        void RequestPlacePiece(Guid playerId, int pieceId, int orientation, bool flipped, Coordinate startCoordinate, IPXWAchievementManager achievementManager);
        void DisplayEndGame(Guid winnerid, bool regularwin, bool surrender);

    }
}
