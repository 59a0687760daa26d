// Host side of the stand-in for the Unity engine (no Unity API exists for this): steps frames, sets the input, sends
// application quit and focus, and holds the host settings. Written from the callers; no engine code is copied.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Drives the engine stand-in: Awake, Start, Update, OnApplicationQuit and OnApplicationFocus(bool) are
    /// called on the MonoBehaviours by reflection (any access modifier, the most derived declaration); an exception
    /// thrown by one of them is logged with Debug.LogException and the frame goes on.</summary>
    public static class EngineHost
    {
        /// <summary>Every GameObject in creation order (destroyed ones are dropped at the next frame).</summary>
        private static readonly List<GameObject> objects = new List<GameObject>();

        /// <summary>Every MonoBehaviour in creation order.</summary>
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

        /// <summary>The life-cycle methods found per type and name.</summary>
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The folder behind Application.persistentDataPath.</summary>
        private static string persistentDataPath;

        /// <summary>Screen width in pixels (default 1920).</summary>
        public static int ScreenWidth { get; set; } = 1920;

        /// <summary>Screen height in pixels (default 1080).</summary>
        public static int ScreenHeight { get; set; } = 1080;

        /// <summary>The (id, progress) pairs passed to Social.ReportProgress.</summary>
        public static List<(string id, double progress)> ReportedProgress { get; } = new List<(string id, double progress)>();

        /// <summary>The folder returned by Application.persistentDataPath (default: "pxw-persistent" in the temp
        /// folder); it is created when read.</summary>
        public static string PersistentDataPath
        {
            get
            {
                if (persistentDataPath == null)
                {
                    persistentDataPath = Path.Combine(Path.GetTempPath(), "pxw-persistent");
                }

                Directory.CreateDirectory(persistentDataPath);
                return persistentDataPath;
            }

            set
            {
                persistentDataPath = value;
            }
        }

        /// <summary>Steps one frame of 1/60 s.</summary>
        public static void Step()
        {
            Step(1f / 60f);
        }

        /// <summary>Steps one frame: time advances (scaled by Time.timeScale), then Start runs once for each enabled
        /// behaviour on an active object that has not started, then Update for each started one. Behaviours added
        /// during the frame get their Start and Update from the next frame.</summary>
        public static void Step(float deltaTime)
        {
            objects.RemoveAll(gameObject => gameObject.destroyed);
            behaviours.RemoveAll(behaviour => !behaviour.IsAlive);
            Time.frameCount++;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            var frame = behaviours.ToArray();
            foreach (var behaviour in frame)
            {
                if (!behaviour.started && behaviour.IsActiveAndEnabled)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }

            foreach (var behaviour in frame)
            {
                if (behaviour.started && behaviour.IsActiveAndEnabled)
                {
                    Send(behaviour, "Update");
                }
            }
        }

        /// <summary>Sets Input.mousePosition.</summary>
        public static void SetMousePosition(Vector3 position)
        {
            Input.mousePosition = position;
        }

        /// <summary>Sets the touches seen through Input.</summary>
        public static void SetTouches(params Touch[] touches)
        {
            Input.currentTouches = (Touch[])touches.Clone();
        }

        /// <summary>Sends OnApplicationQuit to the enabled behaviours on active objects.</summary>
        public static void SendApplicationQuit()
        {
            foreach (var behaviour in behaviours.ToArray())
            {
                if (behaviour.IsActiveAndEnabled)
                {
                    Send(behaviour, "OnApplicationQuit");
                }
            }
        }

        /// <summary>Sends OnApplicationFocus(focus) to the enabled behaviours on active objects.</summary>
        public static void SendApplicationFocus(bool focus)
        {
            foreach (var behaviour in behaviours.ToArray())
            {
                if (behaviour.IsActiveAndEnabled)
                {
                    Send(behaviour, "OnApplicationFocus", focus);
                }
            }
        }

        /// <summary>Destroys every object and resets time, input and the reported progress (between tests).</summary>
        public static void Reset()
        {
            foreach (var gameObject in objects.ToArray())
            {
                if ((object)gameObject.transform.parent == null)
                {
                    Object.Destroy(gameObject);
                }
            }

            objects.Clear();
            behaviours.Clear();
            Time.deltaTime = 0f;
            Time.time = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            Input.mousePosition = Vector3.zero;
            Input.currentTouches = new Touch[0];
            ReportedProgress.Clear();
        }

        /// <summary>Adds a new GameObject to the scene.</summary>
        internal static void Register(GameObject gameObject)
        {
            objects.Add(gameObject);
        }

        /// <summary>Adds a new MonoBehaviour to the frame loop.</summary>
        internal static void Register(MonoBehaviour behaviour)
        {
            behaviours.Add(behaviour);
        }

        /// <summary>The live GameObjects in creation order.</summary>
        internal static IEnumerable<GameObject> Objects()
        {
            foreach (var gameObject in objects.ToArray())
            {
                if (!gameObject.destroyed)
                {
                    yield return gameObject;
                }
            }
        }

        /// <summary>Calls Awake once on the behaviour.</summary>
        internal static void Awake(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
        }

        /// <summary>Calls Awake on the behaviours of the object and its children that are active in the hierarchy and
        /// have not been awoken yet.</summary>
        internal static void AwakeTree(GameObject gameObject)
        {
            if (gameObject.destroyed || !gameObject.activeInHierarchy)
            {
                return;
            }

            foreach (var component in gameObject.components.ToArray())
            {
                if (component is MonoBehaviour behaviour && behaviour.IsAlive)
                {
                    Awake(behaviour);
                }
            }

            foreach (var child in gameObject.transform.children.ToArray())
            {
                AwakeTree(child.gameObject);
            }
        }

        /// <summary>Calls the named life-cycle method if the behaviour's class (or a base class) declares it; logs
        /// an exception it throws.</summary>
        private static void Send(MonoBehaviour behaviour, string name, params object[] args)
        {
            var method = FindMessage(behaviour.GetType(), name, args.Length == 0 ? Type.EmptyTypes : new[] { typeof(bool) });
            if (method == null)
            {
                return;
            }

            try
            {
                method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
            }
        }

        /// <summary>The most derived instance method of that name and signature, public or not.</summary>
        private static MethodInfo FindMessage(Type type, string name, Type[] parameters)
        {
            MethodInfo method;
            if (messages.TryGetValue((type, name), out method))
            {
                return method;
            }

            const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var declaring = type; method == null && declaring != typeof(MonoBehaviour); declaring = declaring.BaseType)
            {
                method = declaring.GetMethod(name, Flags, null, parameters, null);
            }

            messages[(type, name)] = method;
            return method;
        }
    }
}
