// Stands in for the Unity engine's player loop: one thread, a SynchronizationContext for awaits, frames.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public static readonly List<string> Errors = new List<string>();
        public static event Action onLateUpdate;
        public static event Action onReset;

        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static LoopContext context;

        // Clears the scene and all pending work; the calling thread becomes the player-loop thread.
        public static void Reset()
        {
            for (int pass = 0; pass < 3 && GameObject.roots.Count > 0; pass++)
                foreach (var g in GameObject.roots.ToArray())
                    Object.Destroy(g);
            GameObject.roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            Time.time = 0;
            Time.frameCount = 0;
            context = null;
            Install();
            onReset?.Invoke();
            lock (Errors)
                Errors.Clear();
        }

        // Runs the action on a later frame, on the player-loop thread.
        internal static void Post(Action action)
        {
            if (context == null)
                Install();
            context.Post(_ => action(), null);
        }

        static void Install()
        {
            context ??= new LoopContext();
            SynchronizationContext.SetSynchronizationContext(context);
        }

        // One frame: posted continuations, coroutines, Start/Update, onLateUpdate, end-of-frame coroutines.
        public static void Step()
        {
            if (context == null || SynchronizationContext.Current != context)
                Install();
            // deltaTime is a fixed step here, 1/targetFrameRate or 1/60 when no rate is set (the
            // default -1 gives about 0.0167 s), unlike Unity, which measures the time between
            // frames.
            Time.deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            Time.time += Time.deltaTime;
            Time.frameCount++;
            context.Run();
            // Coroutines waiting on null or WaitForSeconds resume before Update here, unlike
            // Unity, which resumes them after Update and before LateUpdate.
            RunCoroutines(false);
            foreach (var b in behaviours.ToArray())
                b.Tick();
            Guard(onLateUpdate);
            RunCoroutines(true);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
                if (co.Ready(endOfFrame))
                    co.Resume();
            coroutines.RemoveAll(co => co.done);
        }

        static void Guard(Action action)
        {
            try
            {
                action?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // Steps frames without sleeping (yielding the CPU now and then for timers) until the
        // condition holds or maxSeconds of real time have passed.
        public static bool RunUntil(Func<bool> condition, double maxSeconds = 30)
        {
            var clock = Stopwatch.StartNew();
            for (int i = 1; ; i++)
            {
                if (condition())
                    return true;
                if (clock.Elapsed.TotalSeconds > maxSeconds)
                    return false;
                Step();
                if (i % 8 == 0)
                    Thread.Sleep(1);
            }
        }

        // Steps at real time, sleeping to keep Application.targetFrameRate, until cancelled.
        public static void RunRealTime(CancellationToken token)
        {
            var clock = Stopwatch.StartNew();
            double next = 0;
            while (!token.IsCancellationRequested)
            {
                Step();
                next += Time.deltaTime;
                var wait = next - clock.Elapsed.TotalSeconds;
                if (wait > 0)
                    token.WaitHandle.WaitOne(TimeSpan.FromSeconds(wait));
                else if (wait < -1)
                    next = clock.Elapsed.TotalSeconds;
            }
        }

        internal static MethodInfo FindMessage(Type type, string name)
        {
            lock (messages)
            {
                if (!messages.TryGetValue((type, name), out var m))
                {
                    for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                        m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    messages[(type, name)] = m;
                }
                return m;
            }
        }

        sealed class LoopContext : SynchronizationContext
        {
            List<(SendOrPostCallback, object)> queue = new List<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state)
            {
                lock (this)
                    queue.Add((d, state));
            }

            public override SynchronizationContext CreateCopy() => this;

            internal void Run()
            {
                List<(SendOrPostCallback, object)> items;
                lock (this)
                {
                    items = queue;
                    queue = new List<(SendOrPostCallback, object)>();
                }
                foreach (var (d, state) in items)
                {
                    try
                    {
                        d(state);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; } = 1f / 60;
        public static int frameCount { get; internal set; }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        /// <summary>
        /// Both paths can be set here and lie under the program's base directory, unlike Unity,
        /// where they are read-only and given by the platform.
        /// </summary>
        public static string persistentDataPath { get; set; } = System.IO.Path.Combine(AppContext.BaseDirectory, "data");
        public static string dataPath { get; set; } = AppContext.BaseDirectory;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Error("Error: " + message);
        public static void LogException(Exception e) => Error("Exception: " + e);

        static void Error(string text)
        {
            lock (PlayerLoop.Errors)
                PlayerLoop.Errors.Add(text);
            Console.Error.WriteLine(text);
        }
    }
}
