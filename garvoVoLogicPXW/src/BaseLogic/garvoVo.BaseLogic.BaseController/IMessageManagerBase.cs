namespace garvoVo.BaseLogic.BaseController
{
    /// <summary>
    /// Marks the object that carries a game's messages between its logic and its client.
    /// </summary>
    public interface IMessageManagerBase
    {
    }
}
