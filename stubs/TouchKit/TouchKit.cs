// Stands in for TouchKit (the touch gesture library): a small replacement written from the
// client's calls. TouchKit is the hidden manager behaviour that feeds the engine's touches to the
// added recognizers each frame.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Holds the gesture recognizers and updates them from Input each frame.</summary>
public class TouchKit : MonoBehaviour
{
    /// <summary>The manager; made on demand and made again when the engine destroyed it.</summary>
    private static TouchKit instance;

    /// <summary>The added recognizers.</summary>
    private readonly List<TKAbstractGestureRecognizer> recognizers = new List<TKAbstractGestureRecognizer>();

    /// <summary>Adds a recognizer.</summary>
    public static void addGestureRecognizer(TKAbstractGestureRecognizer recognizer)
    {
        if (TouchKit.instance == null)
        {
            TouchKit.instance = new GameObject("TouchKit").AddComponent<TouchKit>();
        }

        TouchKit.instance.recognizers.Add(recognizer);
    }

    /// <summary>Removes every recognizer.</summary>
    public static void removeAllGestureRecognizers()
    {
        if (TouchKit.instance != null)
        {
            TouchKit.instance.recognizers.Clear();
        }
    }

    /// <summary>Hands this frame's held touches (not ended or cancelled) to every recognizer.</summary>
    private void Update()
    {
        var touches = new List<Touch>();
        for (var i = 0; i < Input.touchCount; i++)
        {
            var touch = Input.GetTouch(i);
            if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
            {
                touches.Add(touch);
            }
        }

        foreach (var recognizer in this.recognizers.ToArray())
        {
            recognizer.TouchesChanged(touches);
        }
    }
}
