namespace Assets.Scripts.GameScreen
{
    /// <summary>
    /// What the game screen accepts from the player.
    /// </summary>
    public enum InteractionState
    {
        // A turn's phase (buy a piece or advance) is set and read under all three names.
        Normal,
        PlayerTurn = Normal,
        PieceBuying = Normal,
        PiecePlacing
    }
}
