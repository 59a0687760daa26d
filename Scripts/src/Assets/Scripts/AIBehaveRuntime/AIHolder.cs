using System;
using System.Collections.Generic;

namespace Assets.Scripts.AIBehaveRuntime
{
    /// <summary>
    /// Holds the AI object of each AI player of the open games.
    /// </summary>
    public class AIHolder<TAIObject, TAI> : zfMonoBehaviourSingleton<AIHolder<TAIObject, TAI>> where TAIObject : IAIObject<TAI>
    {
        /// <summary>When on, the AI plays every player, including those at this device.</summary>
        public bool AlwaysAI;

        /// <summary>The AI object of each AI player by player id.</summary>
        public Dictionary<Guid, TAIObject> AIObjects = new Dictionary<Guid, TAIObject>();
    }
}
