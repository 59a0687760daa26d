namespace garvoVo.BaseLogic.BaseModel
{
    /// <summary>
    /// Marks a game's own extra data.
    /// </summary>
    public interface IAdditionalGameData
    {
    }
}
