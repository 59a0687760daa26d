using Promises;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the button and time cost of the piece being bought. Its object has the zfTransformTweener
/// with the states "Enter" and "Exit".
/// </summary>
public class CurrentPriceTagManager : zfMonoBehaviourSingleton<CurrentPriceTagManager>
{
    /// <summary>The button cost.</summary>
    public Text ButtonCostText;

    /// <summary>The time cost.</summary>
    public Text TimeCostText;

    /// <summary>The tag's animator (bools "Buttons" and "Time").</summary>
    public Animator Animator;

    /// <summary>Shows the costs and moves the tag in.</summary>
    /// <param name="buttonCost">The button cost.</param>
    /// <param name="timeCost">The time cost.</param>
    /// <returns>A promise resolved when the tag is shown.</returns>
    public Promise Enter(int buttonCost, int timeCost)
    {
        var def = new Deferred();
        this.ButtonCostText.text = buttonCost.ToString();
        this.TimeCostText.text = timeCost.ToString();
        this.GetComponent<zfTransformTweener>().StartTransition("Enter", () => def.Resolve());
        return def.Promise();
    }

    /// <summary>Moves the tag out.</summary>
    public void Exit()
    {
        this.GetComponent<zfTransformTweener>().StartTransition("Exit");
    }

    /// <summary>Animates the button cost (while buttons are paid).</summary>
    public void AnimateButtons()
    {
        this.Animator.SetBool("Buttons", true);
    }

    /// <summary>Animates the time cost (while the time piece moves).</summary>
    public void AnimateTime()
    {
        this.Animator.SetBool("Time", true);
    }

    /// <summary>Stops both cost animations.</summary>
    public void StopAnimations()
    {
        this.Animator.SetBool("Buttons", false);
        this.Animator.SetBool("Time", false);
    }
}
