using System;

namespace garvoVo.BaseLogic.BaseModel
{
    /// <summary>
    /// What every game's player has: identity, picture, scores, statistics and whether the AI plays it.
    /// </summary>
    public interface IBasePlayer<TPlayer, TStats>
    {
        Guid Id { get; set; }
        string Name { get; set; }
        float Score { get; set; }
        float ClassicScore { get; set; }
        string ImageUrl { get; set; }
        TStats Stats { get; set; }
        bool IsAI { get; set; }
    }
}
