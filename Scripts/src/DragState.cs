/// <summary>
/// Phase of a drag: waiting for a press, waiting for the pointer to pass the trigger distance,
/// dragging.
/// </summary>
public enum DragState
{
    Waiting,
    TriggerDist,
    Dragging
}
