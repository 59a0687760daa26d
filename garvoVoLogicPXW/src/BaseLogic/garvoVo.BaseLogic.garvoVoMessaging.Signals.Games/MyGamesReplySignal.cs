using System.Collections.Generic;

namespace garvoVo.BaseLogic.garvoVoMessaging.Signals.Games
{
    /// <summary>
    /// The server's answer carrying the games a user plays in.
    /// </summary>
    public class MyGamesReplySignal<TGame>
    {
        public List<TGame> Games { get; set; }
    }
}
