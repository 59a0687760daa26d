namespace garvoVo.BaseLogic.BaseModel
{
    /// <summary>
    /// A game with its own game, player and statistics types.
    /// </summary>
    public interface IBaseGame<TGame, TPlayer, TStats>
    {
    }
}
