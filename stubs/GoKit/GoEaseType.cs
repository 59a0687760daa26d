// Stands in for GoKit (the tween library): a small replacement written from the client's calls.

/// <summary>How a tween's progress is eased.</summary>
public enum GoEaseType
{
    /// <summary>Even speed (the default).</summary>
    Linear,

    /// <summary>Starts slow, ends fast.</summary>
    SineIn,

    /// <summary>Starts fast, ends slow.</summary>
    SineOut
}
