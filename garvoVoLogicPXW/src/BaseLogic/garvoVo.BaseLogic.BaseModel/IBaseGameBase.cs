namespace garvoVo.BaseLogic.BaseModel
{
    /// <summary>
    /// Marks every game, whatever its types.
    /// </summary>
    public interface IBaseGameBase
    {
    }
}
