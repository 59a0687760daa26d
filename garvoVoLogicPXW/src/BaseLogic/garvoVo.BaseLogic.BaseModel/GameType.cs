namespace garvoVo.BaseLogic.BaseModel
{
    /// <summary>
    /// How a game is played: on this device, as a replay of a stored game, or over the network.
    /// </summary>
    public enum GameType
    {
        Local,
        Replay,
        Online
    }
}
