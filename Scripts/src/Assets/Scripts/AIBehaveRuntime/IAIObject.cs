namespace Assets.Scripts.AIBehaveRuntime
{
    /// <summary>
    /// The AI object of one AI player: holds the AI that plays its turns.
    /// </summary>
    public interface IAIObject<TAI>
    {
        /// <summary>The AI that plays this player's turns.</summary>
        TAI AI { get; }
    }
}
