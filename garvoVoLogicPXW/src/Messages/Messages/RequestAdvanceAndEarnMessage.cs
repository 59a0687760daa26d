/*
 * Serializable message carrying the Guid of the player who asks to advance and earn. Both
 * constructors set MessageType to the class's full type name, so each instance names its own kind.
 */
using System;
using garvoVo.Logic.Base.garvoVoMessaging;

namespace garvoVo.Logic.PXW.Messages.Messages
{
	[Serializable]
	public class RequestAdvanceAndEarnMessage : garvoVoMessageBase
	{
		public sealed override string MessageType { get; set; }
		public sealed override Guid GameId { get; set; }
		public sealed override Guid MessageID { get; set; }
	public Guid PlayerId { get; set; }

		/// <summary>
		/// Sets MessageType even without arguments, so an instance created by a serializer still
		/// carries the type name.
		/// </summary>
		public RequestAdvanceAndEarnMessage()
		{
			MessageType = typeof(RequestAdvanceAndEarnMessage).ToString();
		}

		public RequestAdvanceAndEarnMessage(Guid playerId)
		{
			MessageType = typeof(RequestAdvanceAndEarnMessage).ToString();
			PlayerId = playerId;
		}

		public sealed override string MessageAsText()
		{
			throw new NotImplementedException();
		}
	}
}
