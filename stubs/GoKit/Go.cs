// Stands in for GoKit (the tween library): a small replacement written from the client's calls.
// Go is the hidden manager behaviour that moves the running tweens on each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Starts tweens and moves them on in its Update with the scaled frame time.</summary>
public class Go : MonoBehaviour
{
    /// <summary>The manager; made on demand and made again when the engine destroyed it.</summary>
    private static Go instance;

    /// <summary>The running tweens.</summary>
    private readonly List<GoTween> tweens = new List<GoTween>();

    /// <summary>
    /// Starts a tween of the target's values named in the config. The start values are read now.
    /// </summary>
    public static GoTween to(object target, float duration, GoTweenConfig config)
    {
        var tween = new GoTween(target, duration, config);
        if (Go.instance == null)
        {
            Go.instance = new GameObject("GoKit tweens").AddComponent<Go>();
        }

        Go.instance.tweens.Add(tween);
        return tween;
    }

    /// <summary>
    /// Moves every tween on by one frame. A tween whose target was destroyed ends without its
    /// callback; a finished one is removed before its callback runs. An exception of one tween is
    /// logged as the engine logs it, and the others go on.
    /// </summary>
    private void Update()
    {
        foreach (var tween in this.tweens.ToArray())
        {
            try
            {
                if (tween.TargetDestroyed)
                {
                    this.tweens.Remove(tween);
                }
                else if (tween.Advance(Time.deltaTime))
                {
                    this.tweens.Remove(tween);
                    tween.Complete();
                }
            }
            catch (Exception e)
            {
                this.tweens.Remove(tween);
                Debug.LogException(e);
            }
        }
    }
}
