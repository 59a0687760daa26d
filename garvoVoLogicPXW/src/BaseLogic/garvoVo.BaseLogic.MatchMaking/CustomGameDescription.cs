using System;
using System.Collections.Generic;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.BaseLogic.Social;

namespace garvoVo.BaseLogic.MatchMaking
{
    /// <summary>
    /// What a new game is made from: its id and kind, the turn time, the invited players and the
    /// players in seat order.
    /// </summary>
    public class CustomGameDescription
    {
        public Guid GameId { get; set; }
        public GameType GameType { get; set; }
        public int TurnTimeInMinutes { get; set; }
        public List<Guid> Invitees { get; set; }
        public List<PlayerIdNamePic> SortedPlayerNamePairs { get; set; }
    }
}
