// Stands in for TouchKit (the touch gesture library): a small replacement written from the
// client's calls.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A gesture recognizer, updated by TouchKit each frame.</summary>
public abstract class TKAbstractGestureRecognizer
{
    /// <summary>Takes this frame's held touches.</summary>
    internal abstract void TouchesChanged(List<Touch> touches);
}

/// <summary>
/// Two-finger rotation: while two touches are held, each frame's change of the angle of the line
/// between them is deltaRotation (degrees, clockwise on the screen positive, as TouchKit gives it)
/// and gestureRecognizedEvent fires; when fewer than two touches remain after that,
/// gestureCompleteEvent fires.
/// </summary>
public class TKRotationRecognizer : TKAbstractGestureRecognizer
{
    /// <summary>The change of angle since the last frame, in degrees.</summary>
    public float deltaRotation;

    /// <summary>The finger ids of the tracked pair, or null when no pair is tracked.</summary>
    private int[] fingers;

    /// <summary>The angle of the tracked pair in the last frame, in degrees.</summary>
    private float previousAngle;

    /// <summary>Whether gestureRecognizedEvent fired since the pair was taken up.</summary>
    private bool recognized;

    /// <summary>Fires each frame a held pair of touches turned.</summary>
    public event Action<TKRotationRecognizer> gestureRecognizedEvent;

    /// <summary>Fires when a recognized rotation ends.</summary>
    public event Action<TKRotationRecognizer> gestureCompleteEvent;

    /// <summary>Tracks the first two held touches; a new pair starts from its own angle.</summary>
    internal override void TouchesChanged(List<Touch> touches)
    {
        if (touches.Count < 2)
        {
            this.fingers = null;
            if (this.recognized)
            {
                this.recognized = false;
                this.deltaRotation = 0f;
                if (this.gestureCompleteEvent != null)
                {
                    this.gestureCompleteEvent(this);
                }
            }

            return;
        }

        var offset = touches[1].position - touches[0].position;
        var angle = MathF.Atan2(offset.y, offset.x) * 180f / MathF.PI;
        if (this.fingers == null || this.fingers[0] != touches[0].fingerId || this.fingers[1] != touches[1].fingerId)
        {
            this.fingers = new[] { touches[0].fingerId, touches[1].fingerId };
            this.previousAngle = angle;
            return;
        }

        // The angle grows counter-clockwise, so the drop from the last frame is the clockwise turn.
        var delta = (this.previousAngle - angle) % 360f;
        if (delta > 180f)
        {
            delta -= 360f;
        }
        else if (delta <= -180f)
        {
            delta += 360f;
        }

        this.previousAngle = angle;
        this.deltaRotation = delta;
        this.recognized = true;
        if (this.gestureRecognizedEvent != null)
        {
            this.gestureRecognizedEvent(this);
        }
    }
}
