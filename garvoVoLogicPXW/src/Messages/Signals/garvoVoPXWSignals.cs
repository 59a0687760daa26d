/*
 * Three signal classes, each passing itself as the type argument to garvoVoBaseSignal. They hold
 * the same data as the request messages for placing a piece, buying a piece, and advancing and
 * earning. Each has a constructor that fills every property and an empty one.
 */
using garvoVo.BaseLogic.garvoVoMessaging.Signals;
using garvoVo.Logic.PXW.Model;

using System;

namespace garvoVo.Logic.PXW.Messages.Signals
{
    public class PlacePieceSignal : garvoVoBaseSignal<PlacePieceSignal>
    {
    	public Guid PlayerId { get;set; }
    	public int PieceId { get; set; }
    	public int Orientation { get; set; }
    	public bool Flipped { get; set; }
        public Coordinate Coordinate { get; set; }

    	public PlacePieceSignal(
            Guid playerId,
    		int pieceId,
    		int orientation,
    		bool flipped,
            Coordinate coordinate)
        {
    		PlayerId = playerId;
    		PieceId = pieceId;
    		Orientation = orientation;
            Flipped = flipped;
            Coordinate = coordinate;
        }

        /// <summary>
        /// Leaves PlayerId as Guid.Empty, the ints at 0, Flipped false and Coordinate null until
        /// set.
        /// </summary>
        public PlacePieceSignal()
        {

        }
    }


    public class BuyPieceSignal : garvoVoBaseSignal<BuyPieceSignal>
    {
    	public Guid PlayerId { get; set; }
    	public int PieceId { get; set; }


    	public BuyPieceSignal(
    		Guid playerId,
    		int pieceId)
    	{
    		PlayerId = playerId;
    		PieceId = pieceId;
    	}

    	/// <summary>
    	/// Leaves PlayerId as Guid.Empty and PieceId at 0.
    	/// </summary>
    	public BuyPieceSignal()
    	{

    	}

    }


	public class AdvanceAndEarnSignal : garvoVoBaseSignal<AdvanceAndEarnSignal>
	{
		public Guid PlayerId { get; set; }


		public AdvanceAndEarnSignal(
			Guid playerId)
		{
			PlayerId = playerId;
		}

		/// <summary>
		/// Leaves PlayerId as Guid.Empty.
		/// </summary>
		public AdvanceAndEarnSignal()
		{

		}

	}

}
