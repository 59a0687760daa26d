/*
 * Serializable message naming a player and the piece number that player asks to buy. Both
 * constructors set MessageType to the class's full type name.
 */
using System;
using garvoVo.Logic.Base.garvoVoMessaging;

namespace garvoVo.Logic.PXW.Messages.Messages
{
	[Serializable]
	public class RequestBuyPieceMessage : garvoVoMessageBase
	{
		public sealed override string MessageType { get; set; }
		public sealed override Guid GameId { get; set; }
		public sealed override Guid MessageID { get; set; }

		public Guid PlayerId { get; set; }
		public int PieceId { get; set; }


		/// <summary>
		/// Sets MessageType even without arguments; PlayerId stays Guid.Empty and PieceId 0 until
		/// assigned.
		/// </summary>
		public RequestBuyPieceMessage()
		{
			MessageType = typeof(RequestBuyPieceMessage).ToString();
		}

		public RequestBuyPieceMessage(
			Guid playerId,
			int pieceId)
		{
			MessageType = typeof(RequestBuyPieceMessage).ToString();
			PlayerId = playerId;
			PieceId = pieceId;
		}

		public sealed override string MessageAsText()
		{
			throw new NotImplementedException();
		}
	}
}
