using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>On a ring spot: a horizontal drag turns the ring's Circleplacer.</summary>
public class CircleRotatorDragHandler : MonoBehaviour, IBeginDragHandler, IDragHandler
{
    /// <summary>Turns of the ring per pixel of horizontal mouse movement.</summary>
    public float TurnsPerPixel = 0.0005f;

    /// <summary>The mouse's horizontal position at the last drag event.</summary>
    private float lastMouseX;

    /// <summary>Starts a ring drag at the mouse's position.</summary>
    /// <param name="eventData">The drag event.</param>
    public void OnBeginDrag(PointerEventData eventData)
    {
        this.lastMouseX = Input.mousePosition.x;
    }

    /// <summary>Turns the ring by the mouse's horizontal movement since the last drag event.</summary>
    /// <param name="eventData">The drag event.</param>
    public void OnDrag(PointerEventData eventData)
    {
        var placer = this.transform.parent.GetComponent<Circleplacer>();
        placer.Rotation += (Input.mousePosition.x - this.lastMouseX) * this.TurnsPerPixel;
        this.lastMouseX = Input.mousePosition.x;
    }
}
