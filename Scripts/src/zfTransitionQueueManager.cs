using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays screen-wide named transitions one after another. Its object also carries the screen's
/// Canvas.
/// </summary>
public class zfTransitionQueueManager : zfMonoBehaviourSingleton<zfTransitionQueueManager>
{
    /// <summary>The named transitions, set in the inspector.</summary>
    public List<Transition> Transitions = new List<Transition>();

    /// <summary>Transitions waiting to be played, with their callbacks.</summary>
    private readonly Queue<KeyValuePair<string, Action>> queue = new Queue<KeyValuePair<string, Action>>();

    /// <summary>Whether a transition is playing.</summary>
    private bool playing;

    /// <summary>
    /// Queues the named transition; onComplete runs when it is done. An unknown name completes at
    /// once when its turn comes.
    /// </summary>
    /// <param name="transitionName">The transition's name.</param>
    /// <param name="onComplete">Called when the transition is done; may be null.</param>
    public void Play(string transitionName, Action onComplete)
    {
        this.queue.Enqueue(new KeyValuePair<string, Action>(transitionName, onComplete));
        if (!this.playing)
        {
            this.PlayNext();
        }
    }

    /// <summary>Plays the next queued transition, if any.</summary>
    private void PlayNext()
    {
        if (this.queue.Count == 0)
        {
            this.playing = false;
            return;
        }

        this.playing = true;
        var next = this.queue.Dequeue();
        Action done = () =>
        {
            if (next.Value != null)
            {
                next.Value();
            }

            this.PlayNext();
        };
        var transition = this.Transitions.Find(t => t.Name == next.Key);
        var left = transition == null ? 0 : transition.Tweeners.Length;
        if (left == 0)
        {
            done();
            return;
        }

        for (int i = 0; i < transition.Tweeners.Length; i++)
        {
            transition.Tweeners[i].StartTransition(
                transition.States[i],
                () =>
                {
                    left--;
                    if (left == 0)
                    {
                        done();
                    }
                });
        }
    }

    /// <summary>A named transition: Tweeners[i] moves to the state States[i].</summary>
    [Serializable]
    public class Transition
    {
        /// <summary>The transition's name.</summary>
        public string Name;

        /// <summary>The tweeners that move.</summary>
        public zfTransformTweener[] Tweeners;

        /// <summary>The state each tweener moves to.</summary>
        public string[] States;
    }
}
