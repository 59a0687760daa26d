/// <summary>
/// The axes along which moving the pointer past the trigger distance starts a drag.
/// </summary>
public enum DragTriggerDir
{
    None,
    Horizontal,
    Vertical,
    Both
}
