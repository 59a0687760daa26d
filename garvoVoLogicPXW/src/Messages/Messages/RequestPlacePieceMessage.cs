/*
 * Serializable message asking to place a piece. It carries the player, piece ID, orientation, flip
 * and start coordinate, which match the values BoardController.PlacePiece takes. Both constructors
 * set MessageType to the class's full type name.
 */
using System;
using garvoVo.Logic.Base.garvoVoMessaging;
using garvoVo.Logic.PXW.Model;

namespace garvoVo.Logic.PXW.Messages.Messages
{
	[Serializable]
	public class RequestPlacePieceMessage : garvoVoMessageBase
	{
		public sealed override string MessageType { get; set; }
		public sealed override Guid GameId { get; set; }
		public sealed override Guid MessageID { get; set; }

		public Guid PlayerId { get; set; }
		public int PieceId { get; set; }
		public int Orientation { get; set; }
		public bool Flipped { get; set; }
        /// <summary>
        /// The anchor cell; shape offsets are added to it, and it must lie within 0..8 on both
        /// axes.
        /// </summary>
        public Model.Coordinate Coordinate { get; set; }

    /// <summary>
    /// Sets MessageType even without arguments; Coordinate stays null until assigned.
    /// </summary>
    public RequestPlacePieceMessage()
		{
			MessageType = typeof(RequestPlacePieceMessage).ToString();
		}

		public RequestPlacePieceMessage(
			Guid playerId,
			int pieceId,
			int orientation,
			bool flipped,
            Coordinate startCoordinate
)
		{
			MessageType = typeof(RequestPlacePieceMessage).ToString();
			PlayerId = playerId;
			PieceId = pieceId;
			Orientation = orientation;
			Flipped = flipped;
			Coordinate = startCoordinate;
		}

		public sealed override string MessageAsText()
		{
			throw new NotImplementedException();
		}
	}
}
