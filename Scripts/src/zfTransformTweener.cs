using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves its transform between named states (local position and rotation) that are set in the
/// inspector, e.g. "Enter", "Exit", "In".
/// </summary>
public class zfTransformTweener : MonoBehaviour
{
    /// <summary>The named states this transform can move to.</summary>
    public List<State> States = new List<State>();

    /// <summary>Seconds a transition takes; 0 uses ParameterHolder's GUIMovementDuration.</summary>
    public float Duration;

    /// <summary>Gets the name of the transition started last.</summary>
    public string CurrentTransition { get; private set; }

    /// <summary>
    /// Tweens the transform to the named state, then calls onComplete. A name with no state
    /// completes at once.
    /// </summary>
    /// <param name="transitionName">The state's name.</param>
    /// <param name="onComplete">Called when the state is reached; may be null.</param>
    public void StartTransition(string transitionName, Action onComplete = null)
    {
        this.CurrentTransition = transitionName;
        var state = this.States.Find(s => s.Name == transitionName);
        if (state == null)
        {
            if (onComplete != null)
            {
                onComplete();
            }

            return;
        }

        var time = this.Duration > 0 ? this.Duration : ParameterHolder.Instance.GUIMovementDuration;
        Go.to(
            this.transform,
            time,
            new GoTweenConfig()
                .localPosition(state.LocalPosition, false)
                .localRotation(Quaternion.Euler(state.LocalEulerAngles), false)
                .onComplete(tween =>
                {
                    if (onComplete != null)
                    {
                        onComplete();
                    }
                }));
    }

    /// <summary>A named state of the transform.</summary>
    [Serializable]
    public class State
    {
        /// <summary>The state's name.</summary>
        public string Name;

        /// <summary>The local position in this state.</summary>
        public Vector3 LocalPosition;

        /// <summary>The local euler rotation in this state.</summary>
        public Vector3 LocalEulerAngles;
    }
}
