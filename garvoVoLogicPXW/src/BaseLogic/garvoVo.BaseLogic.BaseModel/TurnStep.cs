namespace garvoVo.BaseLogic.BaseModel
{
    /// <summary>
    /// One entry of a game's turn history.
    /// </summary>
    public class TurnStep
    {
    }
}
