using System.Collections.Generic;

namespace Assets._GarvoVoLibs.Net.SignalRHubs
{
    /// <summary>
    /// The chat lines of one online game, oldest first.
    /// </summary>
    public class ChatThread
    {
        public List<ChatMessage> ChatMessages { get; set; }
    }
}
