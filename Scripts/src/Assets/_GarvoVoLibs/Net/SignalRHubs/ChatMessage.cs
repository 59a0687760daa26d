using System;

namespace Assets._GarvoVoLibs.Net.SignalRHubs
{
    /// <summary>
    /// One chat line of an online game: who wrote it and what.
    /// </summary>
    public class ChatMessage
    {
        public Guid GameId { get; set; }
        public Guid Sender { get; set; }
        public string Message { get; set; }
    }
}
