using System;

namespace garvoVo.BaseLogic.BaseModel
{
    /// <summary>
    /// The game's kind, its turn time and its start and end.
    /// </summary>
    public class MetaGameInfos
    {
        public GameType GameType { get; set; }
        public TimeSpan TimeForTurn { get; set; }
        public DateTime GameStartDate { get; set; }
        public DateTime NextTurnDueTime { get; set; }
        public bool GameEnded { get; set; }
        public Guid WinnerId { get; set; }
        public DateTime GameEndDate { get; set; }
    }
}
