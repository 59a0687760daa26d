using garvoVo.Logic.PXW.AI;

namespace Assets.Scripts.AIBehaveRuntime
{
    /// <summary>
    /// The AI object of one AI player of this game: the AI of the chosen level.
    /// </summary>
    public class PXWAIObject : IAIObject<IpxwAI>
    {
        /// <summary>
        /// Creates the AI of the given level.
        /// </summary>
        public PXWAIObject(PXWAILevel level)
        {
            this.AI = level == PXWAILevel.Hard ? new PXWHardAI() : level == PXWAILevel.Easy ? new PXWEasyAI() : new PXWTestAI();
        }

        /// <summary>The AI that plays this player's turns.</summary>
        public IpxwAI AI { get; private set; }
    }
}
