using System;

namespace garvoVo.BaseLogic.garvoVoMessaging.Signals
{
    /// <summary>
    /// A signal carrying one id: a game, a user, or the player who surrenders the game GameId.
    /// </summary>
    public class GuidSignal : garvoVoBaseSignal<GuidSignal>
    {
        public Guid Id { get; set; }

        public GuidSignal(Guid id)
        {
            Id = id;
        }

        public GuidSignal()
        {
        }
    }
}
