using garvoVo.Logic.PXW.Model;

namespace garvoVo.Logic.PXW.AI
{
    /// <summary>
    /// Contract that every AI level implements: one call to choose a buy or advance action, one to
    /// choose where to place.
    /// </summary>
    public interface IpxwAI
    {
        /// <summary>
        /// Do a turn with the AI
        /// </summary>
        /// <param name="game">The actual game model</param>
        /// <param name="player">The player which should do the turn with the AI</param>
        void DoPlayerTurn(PXWGame game, PXWPlayer player, IPXWMessageManager messageManager);

        /// <summary>
        /// Place a piece with the AI
        /// </summary>
        /// <param name="game">The actual game model</param>
        /// <param name="player">The player which should place the piece with the AI</param>
        void DoPlacePiece(PXWGame game, PXWPlayer player, IPXWMessageManager messageManager);
    }
}
