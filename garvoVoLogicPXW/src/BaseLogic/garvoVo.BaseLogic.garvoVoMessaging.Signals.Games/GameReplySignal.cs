namespace garvoVo.BaseLogic.garvoVoMessaging.Signals.Games
{
    /// <summary>
    /// The server's answer carrying one game.
    /// </summary>
    public class GameReplySignal<TGame>
    {
        public TGame Game { get; set; }
    }
}
