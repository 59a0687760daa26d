// Stands in for GoKit (the tween library): a small replacement written from the client's calls.
using System;
using System.Collections.Generic;

/// <summary>A tween, as handed to the onComplete callback.</summary>
public abstract class AbstractGoTween
{
}

/// <summary>One running tween: its target, duration, time so far and value setters.</summary>
public class GoTween : AbstractGoTween
{
    /// <summary>The tweened object.</summary>
    private readonly object target;

    /// <summary>Length in seconds.</summary>
    private readonly float duration;

    /// <summary>The config (ease type and callback).</summary>
    private readonly GoTweenConfig config;

    /// <summary>One setter per tweened value, taking the eased progress (0 to 1).</summary>
    private readonly List<Action<float>> setters;

    /// <summary>Scaled seconds passed since the start (summed in double, so 60 frames of 1/60 s make 1 s).</summary>
    private double elapsed;

    /// <summary>Reads the start values of the target.</summary>
    internal GoTween(object target, float duration, GoTweenConfig config)
    {
        this.target = target;
        this.duration = duration;
        this.config = config;
        this.setters = config.Start(target);
    }

    /// <summary>Gets whether the target is an engine object that was destroyed.</summary>
    internal bool TargetDestroyed
    {
        get { return this.target is UnityEngine.Object engineObject && engineObject == null; }
    }

    /// <summary>Moves the tween on by the given time; true when it reached (and set) the end values.</summary>
    internal bool Advance(float deltaTime)
    {
        this.elapsed += deltaTime;
        var progress = this.duration > 0f ? (float)Math.Min(this.elapsed / this.duration, 1.0) : 1f;
        var eased = progress < 1f ? GoTween.Ease(this.config.EaseType, progress) : 1f;
        foreach (var setter in this.setters)
        {
            setter(eased);
        }

        return progress >= 1f;
    }

    /// <summary>Calls the onComplete callback, if any.</summary>
    internal void Complete()
    {
        if (this.config.OnComplete != null)
        {
            this.config.OnComplete(this);
        }
    }

    /// <summary>Eases a progress between 0 and 1.</summary>
    private static float Ease(GoEaseType easeType, float progress)
    {
        switch (easeType)
        {
            case GoEaseType.SineIn:
                return 1f - MathF.Cos(progress * MathF.PI / 2f);
            case GoEaseType.SineOut:
                return MathF.Sin(progress * MathF.PI / 2f);
            default:
                return progress;
        }
    }
}
