namespace garvoVo.BaseLogic.garvoVoMessaging.Signals.Games
{
    /// <summary>
    /// The server's answer to a command: whether it was accepted and, if not, the rule's reason.
    /// </summary>
    public class GameCommandReplySignal
    {
        public bool Accepted { get; set; }
        public string Reason { get; set; }
    }
}
