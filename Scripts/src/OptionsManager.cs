using UnityEngine;

/// <summary>
/// The animation speed: the one the player chose, or one the game screen forces for a while.
/// </summary>
public class OptionsManager : zfMonoBehaviourSingleton<OptionsManager>
{
    /// <summary>The speed the player chose: 0 is the normal pace, each step above is faster.</summary>
    public int ChosenSpeed;

    private int speed;

    /// <summary>How many times faster than the normal pace animations run (1 at speed 0).</summary>
    public float CurrentAnimationSpeedMultiplier
    {
        get { return 1f + this.speed; }
    }

    /// <summary>
    /// Sets the speed: -1 goes back to the speed the player chose, any other value (0 or more)
    /// forces that speed, e.g. 99 to rebuild boards at once or 0 for the normal pace. The engine's
    /// time follows it, so tweens and delays do too.
    /// </summary>
    public void SetSpeed(int speed)
    {
        this.speed = speed == -1 ? this.ChosenSpeed : speed;
        Time.timeScale = this.CurrentAnimationSpeedMultiplier;
    }
}
