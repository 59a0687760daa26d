namespace garvoVo.BaseLogic.BaseModel
{
    /// <summary>
    /// Network details of a game; the game's code reads none of them.
    /// </summary>
    public class NetworkGameInfos
    {
    }
}
