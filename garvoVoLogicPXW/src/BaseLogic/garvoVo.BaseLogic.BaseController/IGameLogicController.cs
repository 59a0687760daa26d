using garvoVo.BaseLogic.MatchMaking;

namespace garvoVo.BaseLogic.BaseController
{
    /// <summary>
    /// Creates and starts the games of one game type.
    /// </summary>
    public interface IGameLogicController<TGame, TPlayer, TStats>
    {
        TGame CreateNewGame(CustomGameDescription gd);
        void StartGame(TGame game);
    }
}
