using UnityEngine;

/// <summary>Marks a board cell's collider with the cell's grid coordinate.</summary>
public class BoardPieceCollider : MonoBehaviour
{
    /// <summary>The cell's X on the board.</summary>
    public int X;

    /// <summary>The cell's Y on the board.</summary>
    public int Y;
}
