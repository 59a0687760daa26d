using UnityEngine;

/// <summary>Sits on the 7x7 bonus piece; the game screen switches it off and uses its moving flag.</summary>
public class InOutToggler : MonoBehaviour
{
    /// <summary>Whether a toggled move is running.</summary>
    public static bool moving;
}
