namespace garvoVo.BaseLogic.BaseModel
{
    /// <summary>
    /// A player's statistics, which two sets can be merged into one.
    /// </summary>
    public interface IGameStatistics
    {
        IGameStatistics Combine(IGameStatistics first, IGameStatistics second);
    }
}
