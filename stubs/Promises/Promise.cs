// Stands in for the "Promises" library (Promise, Promise<T>): a small replacement written from the
// client's calls.
using System;
using System.Collections.Generic;

namespace Promises
{
    /// <summary>
    /// The result side of a Deferred. Callbacks added before resolution run at resolution, in the
    /// order they were added; those added after run at once.
    /// </summary>
    public class Promise
    {
        /// <summary>The callbacks waiting for resolution.</summary>
        private readonly List<Action> callbacks = new List<Action>();

        /// <summary>Whether it was resolved.</summary>
        private bool resolved;

        /// <summary>Runs the callback when resolved (at once if it already is).</summary>
        public Promise Done(Action callback)
        {
            if (this.resolved)
            {
                callback();
            }
            else
            {
                this.callbacks.Add(callback);
            }

            return this;
        }

        /// <summary>Resolves it (once) and runs the waiting callbacks.</summary>
        internal void Resolve()
        {
            if (this.resolved)
            {
                return;
            }

            this.resolved = true;
            var waiting = this.callbacks.ToArray();
            this.callbacks.Clear();
            foreach (var callback in waiting)
            {
                callback();
            }
        }
    }

    /// <summary>
    /// The result side of a Deferred&lt;T&gt;, carrying a value. Callbacks added before resolution
    /// run at resolution, in order; those added after run at once.
    /// </summary>
    public class Promise<T>
    {
        /// <summary>The callbacks waiting for resolution.</summary>
        private readonly List<Action<T>> callbacks = new List<Action<T>>();

        /// <summary>Whether it was resolved.</summary>
        private bool resolved;

        /// <summary>The value it was resolved with.</summary>
        private T value;

        /// <summary>Runs the callback with the value when resolved (at once if it already is).</summary>
        public Promise<T> Done(Action<T> callback)
        {
            if (this.resolved)
            {
                callback(this.value);
            }
            else
            {
                this.callbacks.Add(callback);
            }

            return this;
        }

        /// <summary>Resolves it (once) with the value and runs the waiting callbacks.</summary>
        internal void Resolve(T value)
        {
            if (this.resolved)
            {
                return;
            }

            this.resolved = true;
            this.value = value;
            var waiting = this.callbacks.ToArray();
            this.callbacks.Clear();
            foreach (var callback in waiting)
            {
                callback(value);
            }
        }
    }
}
