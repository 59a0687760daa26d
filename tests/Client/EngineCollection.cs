using Xunit;

namespace Tests.Client
{
    /// <summary>
    /// Tests that drive the engine stand-in (EngineHost is static) run one at a time.
    /// </summary>
    [CollectionDefinition("Engine", DisableParallelization = true)]
    public class EngineCollection
    {
    }
}
