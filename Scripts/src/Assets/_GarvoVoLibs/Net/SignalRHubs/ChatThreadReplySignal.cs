namespace Assets._GarvoVoLibs.Net.SignalRHubs
{
    /// <summary>
    /// The server's answer to RequestChatThreadForGame.
    /// </summary>
    public class ChatThreadReplySignal
    {
        public ChatThread ChatThread { get; set; }
    }
}
