/// <summary>
/// What a manipulation button does to the piece being placed.
/// </summary>
public enum ManipulationButtonType
{
    Left,
    Right,
    Flip,
    Place
}
