using UnityEngine;

/// <summary>
/// A spot on the piece ring. When empty it has two children: the price tag anchor and the spot
/// effect; a piece and the time marker are added as further children.
/// </summary>
public class CircleSpot : MonoBehaviour
{
    /// <summary>The anchor the piece's price tag follows.</summary>
    public Transform PriceTagParent;

    /// <summary>The effect shown under a piece that can be bought.</summary>
    public GameObject PieceSpotEffect;

    /// <summary>
    /// Puts the spot back to its empty state (effect off). PuzzleCircleManager.Clear has taken
    /// its piece and the time marker away before.
    /// </summary>
    public void Clear()
    {
        this.PieceSpotEffect.SetActive(false);
    }

    /// <summary>Checks whether the spot is in the main camera's view.</summary>
    /// <returns>True when the spot is in front of the camera and inside the screen.</returns>
    public bool CheckVisibility()
    {
        var point = Camera.main.WorldToScreenPoint(this.transform.position);
        return point.z > 0 && point.x >= 0 && point.x <= Screen.width && point.y >= 0 && point.y <= Screen.height;
    }
}
