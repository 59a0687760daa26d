using System;

namespace garvoVo.BaseLogic.garvoVoMessaging.Signals
{
    /// <summary>
    /// Base of the signals a client sends; T is the signal's own type.
    /// </summary>
    public class garvoVoBaseSignal<T>
    {
        /// <summary>
        /// The game the signal's command is for (the server needs it).
        /// </summary>
        public Guid GameId { get; set; }
    }
}
