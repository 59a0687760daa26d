// Stands in for GoKit (the tween library): a small replacement written from the client's calls.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// What a tween changes, its ease type and its callback. Each value method returns the config, so
/// calls chain. End values are absolute, or added to the start value when isRelative is true.
/// </summary>
public class GoTweenConfig
{
    /// <summary>
    /// Per tweened value: reads the start value from the target and returns the setter that takes
    /// the eased progress (1 sets the exact end value).
    /// </summary>
    private readonly List<Func<object, Action<float>>> properties = new List<Func<object, Action<float>>>();

    /// <summary>Gets the ease type (Linear unless set).</summary>
    internal GoEaseType EaseType { get; private set; } = GoEaseType.Linear;

    /// <summary>Gets the callback run once when the tween ends.</summary>
    internal Action<AbstractGoTween> OnComplete { get; private set; }

    /// <summary>Tweens the world position of a Transform.</summary>
    public GoTweenConfig position(Vector3 endValue, bool isRelative = false)
    {
        this.properties.Add(target =>
        {
            var transform = (Transform)target;
            var start = transform.position;
            var end = isRelative ? start + endValue : endValue;
            return t => transform.position = t < 1f ? Vector3.Lerp(start, end, t) : end;
        });
        return this;
    }

    /// <summary>Tweens the local position of a Transform.</summary>
    public GoTweenConfig localPosition(Vector3 endValue, bool isRelative = false)
    {
        this.properties.Add(target =>
        {
            var transform = (Transform)target;
            var start = transform.localPosition;
            var end = isRelative ? start + endValue : endValue;
            return t => transform.localPosition = t < 1f ? Vector3.Lerp(start, end, t) : end;
        });
        return this;
    }

    /// <summary>Tweens the world rotation of a Transform (relative: turned on from the start).</summary>
    public GoTweenConfig rotation(Quaternion endValue, bool isRelative = false)
    {
        this.properties.Add(target =>
        {
            var transform = (Transform)target;
            var start = transform.rotation;
            var end = isRelative ? start * endValue : endValue;
            return t => transform.rotation = t < 1f ? Quaternion.Slerp(start, end, t) : end;
        });
        return this;
    }

    /// <summary>Tweens the local rotation of a Transform (relative: turned on from the start).</summary>
    public GoTweenConfig localRotation(Quaternion endValue, bool isRelative = false)
    {
        this.properties.Add(target =>
        {
            var transform = (Transform)target;
            var start = transform.localRotation;
            var end = isRelative ? start * endValue : endValue;
            return t => transform.localRotation = t < 1f ? Quaternion.Slerp(start, end, t) : end;
        });
        return this;
    }

    /// <summary>Tweens a public float property of the target, found by its name.</summary>
    public GoTweenConfig floatProp(string propertyName, float endValue, bool isRelative = false)
    {
        this.properties.Add(target =>
        {
            var property = target.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
            if (property == null || property.PropertyType != typeof(float))
            {
                throw new ArgumentException(target.GetType().Name + " has no public float property " + propertyName);
            }

            var start = (float)property.GetValue(target);
            var end = isRelative ? start + endValue : endValue;
            return t => property.SetValue(target, t < 1f ? start + ((end - start) * t) : end);
        });
        return this;
    }

    /// <summary>Tweens a colour of a Material, named by its shader property (e.g. "_Color").</summary>
    public GoTweenConfig materialColor(Color endValue, string colorName, bool isRelative = false)
    {
        this.properties.Add(target =>
        {
            var material = (Material)target;
            var start = material.GetColor(colorName);
            var end = isRelative
                ? new Color(start.r + endValue.r, start.g + endValue.g, start.b + endValue.b, start.a + endValue.a)
                : endValue;
            return t => material.SetColor(
                colorName,
                t < 1f
                    ? new Color(
                        start.r + ((end.r - start.r) * t),
                        start.g + ((end.g - start.g) * t),
                        start.b + ((end.b - start.b) * t),
                        start.a + ((end.a - start.a) * t))
                    : end);
        });
        return this;
    }

    /// <summary>Sets the ease type.</summary>
    public GoTweenConfig setEaseType(GoEaseType easeType)
    {
        this.EaseType = easeType;
        return this;
    }

    /// <summary>Sets the callback run once when the tween ends.</summary>
    public GoTweenConfig onComplete(Action<AbstractGoTween> onComplete)
    {
        this.OnComplete = onComplete;
        return this;
    }

    /// <summary>Reads the start values of the target and returns the value setters.</summary>
    internal List<Action<float>> Start(object target)
    {
        var setters = new List<Action<float>>();
        foreach (var property in this.properties)
        {
            setters.Add(property(target));
        }

        return setters;
    }
}
