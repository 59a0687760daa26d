namespace Assets.Scripts.AIBehaveRuntime
{
    /// <summary>
    /// The AI levels of the game's logic.
    /// </summary>
    public enum PXWAILevel
    {
        Test,
        Easy,
        Hard
    }
}
