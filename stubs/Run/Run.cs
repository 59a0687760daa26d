// Stands in for the "Run" coroutine helper library (Run.After): a small replacement written from
// the client's calls. A hidden manager behaviour counts the scaled frame time down.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>An action waiting to run once after a delay.</summary>
public class Run
{
    /// <summary>The action.</summary>
    private readonly Action action;

    /// <summary>Scaled seconds left (counted in double, so 60 frames of 1/60 s make 1 s).</summary>
    private double remaining;

    /// <summary>Makes a waiting action.</summary>
    private Run(float delay, Action action)
    {
        this.remaining = delay;
        this.action = action;
    }

    /// <summary>Runs the action once, when that many seconds of scaled time have passed.</summary>
    public static Run After(float delay, Action action)
    {
        var run = new Run(delay, action);
        RunManager.Add(run);
        return run;
    }

    /// <summary>Counts the time down; true when the delay is over.</summary>
    internal bool Tick(float deltaTime)
    {
        this.remaining -= deltaTime;
        return this.remaining <= 0.0;
    }

    /// <summary>Runs the action.</summary>
    internal void Invoke()
    {
        this.action();
    }
}

/// <summary>The hidden behaviour that runs the waiting actions when their time comes.</summary>
internal class RunManager : MonoBehaviour
{
    /// <summary>The manager; made on demand and made again when the engine destroyed it.</summary>
    private static RunManager instance;

    /// <summary>The waiting actions.</summary>
    private readonly List<Run> runs = new List<Run>();

    /// <summary>Adds a waiting action.</summary>
    internal static void Add(Run run)
    {
        if (RunManager.instance == null)
        {
            RunManager.instance = new GameObject("Run manager").AddComponent<RunManager>();
        }

        RunManager.instance.runs.Add(run);
    }

    /// <summary>
    /// Counts every waiting action down by one frame and runs those whose time has come. An
    /// exception of one action is logged as the engine logs it, and the others go on.
    /// </summary>
    private void Update()
    {
        foreach (var run in this.runs.ToArray())
        {
            if (run.Tick(Time.deltaTime))
            {
                this.runs.Remove(run);
                try
                {
                    run.Invoke();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
