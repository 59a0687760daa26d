using UnityEngine;

/// <summary>Keeps its UI element over a 3D object while Follow is on.</summary>
public class Follow3dObject : MonoBehaviour
{
    /// <summary>The 3D object to follow.</summary>
    public Transform ObjectToFollow;

    /// <summary>The screen-space canvas the element sits on (its units are screen pixels).</summary>
    public Canvas ObjectCanvas;

    /// <summary>Whether the element follows the object.</summary>
    public bool Follow = true;

    /// <summary>Moves the element to the object's screen point.</summary>
    private void Update()
    {
        if (!this.Follow || this.ObjectToFollow == null)
        {
            return;
        }

        var point = Camera.main.WorldToScreenPoint(this.ObjectToFollow.position);
        this.transform.position = new Vector3(point.x, point.y, this.transform.position.z);
    }
}
