/*
 * Full game state: the players keyed by Guid, each with its own board, the piece pool, turn steps,
 * indexes and the 7x7 bonus owner. PreviousState links to an earlier copy of the game.
 * StripGameForSending removes the AllPieces lookup before sending, and GetAllTurnSteps hands out a
 * copy of the steps list.
 */
using System;
using System.Collections.Generic;
using garvoVo.BaseLogic.BaseModel;

namespace garvoVo.Logic.PXW.Model
{
	public class PXWGame : IBaseGame<PXWGame, PXWPlayer, PXWStatistics>, IBaseGameBase
    {
		public Guid WinnerID;
		public MetaGameInfos MetaGameInfos { get; set; }
		public NetworkGameInfos NetworkGameInfos { get; set; }
		public Guid Id { get; set; }
		public List<TurnStep> TurnSteps { get; set; }
		public PXWGame PreviousState { get; set; }
		public Guid CurrentPlayer { get; set; }
		public Guid PlayerOneID { get; set; }
		public Guid PlayerTwoID { get; set; }

		public int StartSeed { get; set; }

		/// <summary>
		/// Clears AllPieces here and on the directly previous state only; states further back in
		/// the PreviousState chain keep theirs.
		/// </summary>
		public void StripGameForSending()
		{
			if(PreviousState != null)
				PreviousState.AllPieces = null;
			AllPieces = null;
		}

		/// <summary>
		/// Returns a new list, so adding or removing items leaves TurnSteps unchanged; the TurnStep
		/// objects themselves are shared.
		/// </summary>
		public List<TurnStep> GetAllTurnSteps()
		{
			var combinedSteps = new List<TurnStep>();
			combinedSteps.AddRange(TurnSteps);
			return combinedSteps;
		}
		public Dictionary<Guid, PXWPlayer> Players { get; set; }	
		public List<int> PiecesLeft { get; set; }
		public Dictionary<int, Piece> AllPieces { get; set; }
		public int EndTimeIndex { get; set; }
		public List<int> IncomeIndexes { get; set; }
		public List<int> BonusPieceIndexes { get; set; }
		public int PieceToPlace { get; set; }
		/// <summary>
		/// Guid.Empty until a player earns the 7x7 bonus; BoardController then stores that player's
		/// ID and stops checking.
		/// </summary>
		public Guid Bonus7x7 { get; set; }
	}	
}
