using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>A click on its object moves the tweener between its "Enter" and "In" states.</summary>
public class InOutToggler : MonoBehaviour, IPointerClickHandler
{
    /// <summary>Whether a toggled move is running.</summary>
    public static bool moving;

    /// <summary>The tweener that is toggled.</summary>
    public zfTransformTweener Tweener;

    /// <summary>Toggles the tweener in or out, unless disabled or a move is running.</summary>
    /// <param name="eventData">The click.</param>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (!this.enabled || moving)
        {
            return;
        }

        moving = true;
        var target = this.Tweener.CurrentTransition == "In" ? "Enter" : "In";
        this.Tweener.StartTransition(target, () => { moving = false; });
    }
}
