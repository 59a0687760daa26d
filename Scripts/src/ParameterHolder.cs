using UnityEngine;

/// <summary>
/// Tuning values of the game screen, set in the inspector.
/// </summary>
public class ParameterHolder : zfMonoBehaviourSingleton<ParameterHolder>
{
    /// <summary>Pixels the pointer must move along an allowed axis before a drag starts.</summary>
    public float DragTriggerDist = 10f;

    /// <summary>Seconds of one screen movement (tweens and the waits between them).</summary>
    public float GUIMovementDuration = 0.3f;

    /// <summary>Pixels between the pointer and the point a dragged piece is cast from.</summary>
    public Vector2 DragDisplacement = new Vector2(0f, 20f);
}
