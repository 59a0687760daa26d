using System;

namespace garvoVo.Logic.Base.garvoVoMessaging
{
    /// <summary>
    /// A message about one game, with its type name and its own id.
    /// </summary>
    public abstract class garvoVoMessageBase
    {
        public abstract string MessageType { get; set; }
        public abstract Guid GameId { get; set; }
        public abstract Guid MessageID { get; set; }

        public abstract string MessageAsText();
    }
}
