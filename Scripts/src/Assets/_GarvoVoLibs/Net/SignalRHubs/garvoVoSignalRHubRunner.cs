using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Promises;
using UnityEngine;

namespace Assets._GarvoVoLibs.Net.SignalRHubs
{
    /// <summary>
    /// What the runner needs of a hub proxy: its name and where the server's pushes go.
    /// </summary>
    public interface ISignalRHub
    {
        string HubName { get; }

        void OnPushed(string name, JObject signal);
    }

    /// <summary>
    /// Calls hub methods on the game server over SignalR (one connection per hub proxy) and resolves
    /// each reply on the main thread during a frame.
    /// </summary>
    public static class garvoVoSignalRHubRunner
    {
        /// <summary>
        /// The server's address, a client setting: this machine by default; the environment variable
        /// GARVOVO_SERVER_URL overrides it (a loopback URL such as http://127.0.0.1:5180).
        /// </summary>
        public static string ServerUrl = Environment.GetEnvironmentVariable("GARVOVO_SERVER_URL") ?? "http://127.0.0.1:5180";

        /// <summary>The started (or starting) connection of each hub proxy; used on the main thread only.</summary>
        private static readonly Dictionary<ISignalRHub, Task<HubConnection>> connections = new Dictionary<ISignalRHub, Task<HubConnection>>();

        /// <summary>
        /// Calls the hub method with the signal; the promise resolves with the server's reply. A
        /// failed call is logged with its message id and leaves the promise open.
        /// </summary>
        public static Promise<TReply> Execute<TReply, TSignal>(object hub, string methodName, TSignal signal, Guid messageId)
        {
            var deferred = new Deferred<TReply>();
            garvoVoMainThreadDispatcher.Ensure();
            Connect((ISignalRHub)hub)
                .ContinueWith(connection => connection.Result.InvokeAsync<TReply>(methodName, signal)).Unwrap()
                .ContinueWith(call => garvoVoMainThreadDispatcher.Enqueue(() =>
                {
                    if (call.IsFaulted)
                    {
                        Debug.LogError(methodName + " " + messageId + " failed: " + call.Exception.GetBaseException().Message);
                    }
                    else
                    {
                        deferred.Resolve(call.Result);
                    }
                }));
            return deferred.Promise();
        }

        private static Task<HubConnection> Connect(ISignalRHub hub)
        {
            Task<HubConnection> started;
            if (connections.TryGetValue(hub, out started) && !started.IsFaulted)
            {
                return started;
            }

            HubConnection connection = new HubConnectionBuilder().WithUrl(ServerUrl + "/" + hub.HubName).AddNewtonsoftJsonProtocol().Build();
            connection.On<string, JObject>("Push", (name, signal) => garvoVoMainThreadDispatcher.Enqueue(() => hub.OnPushed(name, signal)));
            started = connection.StartAsync().ContinueWith(start =>
            {
                start.GetAwaiter().GetResult();
                return connection;
            });
            connections[hub] = started;
            return started;
        }
    }

    /// <summary>
    /// Runs the actions queued from other threads in its Update, on the main thread. Created on demand.
    /// </summary>
    internal class garvoVoMainThreadDispatcher : MonoBehaviour
    {
        private static readonly ConcurrentQueue<Action> actions = new ConcurrentQueue<Action>();

        private static garvoVoMainThreadDispatcher instance;

        internal static void Ensure()
        {
            if (instance == null)
            {
                instance = new GameObject("garvoVoMainThreadDispatcher").AddComponent<garvoVoMainThreadDispatcher>();
            }
        }

        internal static void Enqueue(Action action)
        {
            actions.Enqueue(action);
        }

        private void Update()
        {
            Action action;
            while (actions.TryDequeue(out action))
            {
                action();
            }
        }
    }
}
