// Stands in for the "Promises" library (Deferred, Deferred<T>): a small replacement written from
// the client's calls.
namespace Promises
{
    /// <summary>The resolving side of a Promise.</summary>
    public class Deferred
    {
        /// <summary>The promise it resolves.</summary>
        private readonly Promise promise = new Promise();

        /// <summary>Resolves the promise (a second call does nothing).</summary>
        public void Resolve()
        {
            this.promise.Resolve();
        }

        /// <summary>Gets the promise.</summary>
        public Promise Promise()
        {
            return this.promise;
        }
    }

    /// <summary>The resolving side of a Promise&lt;T&gt;.</summary>
    public class Deferred<T>
    {
        /// <summary>The promise it resolves.</summary>
        private readonly Promise<T> promise = new Promise<T>();

        /// <summary>Resolves the promise with the value (a second call does nothing).</summary>
        public void Resolve(T value)
        {
            this.promise.Resolve(value);
        }

        /// <summary>Gets the promise.</summary>
        public Promise<T> Promise()
        {
            return this.promise;
        }
    }
}
