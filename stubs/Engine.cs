// Stand-in for the Unity engine's player loop (Unity itself can't be had here and is not rebuilt):
// scenes registered by index and address, the life cycle of their scripts (Awake, Start, Update,
// FixedUpdate), coroutines and the end-of-frame Destroy. The Player and the tests drive it, in real
// time (Run) or stepped (Step, Advance).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FixedStep = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<int, string> addresses = new Dictionary<int, string>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<GameObject> toDestroy = new List<GameObject>();
        static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
        static readonly List<Action> endOfFrame = new List<Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool building;
        static float fixedTime;

        public static string SceneName { get; private set; }
        internal static int Frame { get; private set; }
        public static bool QuitRequested { get; internal set; }
        /// <summary>Stepped runs: each frame first waits for the web requests under way.</summary>
        public static bool SettleRequests { get; set; }

        public static void RegisterScene(int index, string address, Action build)
        {
            addresses[index] = address;
            builders[address] = build;
        }

        /// <summary>The objects of the scene and those kept across loads, prefabs left out.</summary>
        public static IEnumerable<GameObject> SceneObjects => objects.Where(o => !o.destroyed && !o.IsAsset).ToList();

        public static string AddressOf(int index) => addresses[index];

        /// <summary>Replaces the scene with the one registered at that address, then wakes it.</summary>
        public static void LoadScene(string address)
        {
            foreach (var go in objects.Where(o => !o.transform.root.gameObject.persistent).ToList())
                go.DestroyNow();
            SceneName = address;
            building = true;
            try { builders[address](); }
            finally { building = false; }
            foreach (var go in objects.Where(o => o.transform.parent == null && !o.IsAsset).ToList())
                go.Wake();
        }

        internal static void AtEndOfFrame(Action action) => endOfFrame.Add(action);

        /// <summary>Empties the world, for a fresh start in the same process.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToList()) go.DestroyNow();
            coroutines.Clear(); toDestroy.Clear(); toStart.Clear(); endOfFrame.Clear();
            QuitRequested = false;
            Time.time = 0; fixedTime = 0;
            PlayerPrefs.Reload();
        }

        internal static void Woke(MonoBehaviour mb) => toStart.Add(mb);

        internal static void Destroy(GameObject go)
        {
            if (!toDestroy.Contains(go)) toDestroy.Add(go);
        }

        public static void Step(float dt)
        {
            if (SettleRequests) UnityEngine.Networking.UnityWebRequest.WaitForAll();
            Frame++;
            RunStarts();
            Time.time += dt;
            // Unity limits the fixed steps of one frame through Time.maximumDeltaTime. This stub
            // has no such limit, so a long frame runs as many FixedUpdate calls as fit.
            while (fixedTime + FixedStep <= Time.time)
            {
                fixedTime += FixedStep;
                Time.deltaTime = FixedStep;
                Broadcast("FixedUpdate");
            }
            Time.deltaTime = dt;
            Broadcast("Update");
            foreach (var co in coroutines.ToList())
            {
                // Unity also stops a coroutine when its object is deactivated. This stub only
                // drops coroutines whose object is destroyed, so those on inactive objects keep
                // running.
                if (co.owner.gameObject == null || co.owner.gameObject.destroyed) { coroutines.Remove(co); continue; }
                if (co.lastFrame < Frame && co.Ready()) co.MoveNext();
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var go in toDestroy.ToList()) go.DestroyNow();
            toDestroy.Clear();
            var actions = endOfFrame.ToList();
            endOfFrame.Clear();
            foreach (var action in actions) Guard(action);
        }

        /// <summary>Steps frames of one fixed step each until that much game time has gone.</summary>
        public static void Advance(float seconds)
        {
            for (float t = 0; t < seconds - 0.0001f; t += FixedStep) Step(FixedStep);
        }

        /// <summary>Runs frames in real time until stop, asked after each frame, says so or the program quits.</summary>
        public static void Run(Func<bool> stop)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            double last = 0;
            while (!QuitRequested)
            {
                double now = clock.Elapsed.TotalSeconds;
                Step((float)(now - last));
                last = now;
                if (stop()) return;
                Thread.Sleep(10);
            }
        }

        static void RunStarts()
        {
            foreach (var mb in toStart.ToList())
            {
                if (mb.gameObject.destroyed) { toStart.Remove(mb); continue; }
                // Unity calls Start only once the script is enabled. This stub checks only the
                // object's active state, so a disabled script still gets Start.
                if (!mb.gameObject.activeInHierarchy) continue;
                toStart.Remove(mb);
                Call(mb, "Start");
            }
        }

        static void Broadcast(string name)
        {
            foreach (var go in objects.ToList())
            {
                if (go.destroyed || go.IsAsset || !go.activeInHierarchy) continue;
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                    if (mb.started && mb.enabled) Call(mb, name);
            }
        }

        internal static void Call(MonoBehaviour mb, string name)
        {
            if (name == "Start") mb.started = true;
            var type = mb.GetType();
            if (!methods.TryGetValue((type, name), out var method))
            {
                for (var t = type; t != null && t != typeof(MonoBehaviour) && method == null; t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, name)] = method;
            }
            if (method == null) return;
            Guard(() =>
            {
                if (method.Invoke(mb, null) is IEnumerator routine) mb.StartCoroutine(routine);
            });
        }

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
            }
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            co.MoveNext();
            if (!co.done) coroutines.Add(co);
            return co;
        }
    }

    public abstract class YieldInstruction
    {
        internal virtual bool Ready(Coroutine waiter) => true;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; internal set; }
        internal override bool Ready(Coroutine waiter) => isDone;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int lastFrame;
        object waiting;
        float resumeAt;

        internal override bool Ready(Coroutine waiter) => done;

        internal bool Ready()
        {
            switch (waiting)
            {
                case null: return true;
                case WaitForSeconds _: return Time.time >= resumeAt;
                case YieldInstruction y: return y.Ready(this);
                default: return true;
            }
        }

        internal void MoveNext()
        {
            lastFrame = Engine.Frame;
            bool more = false;
            Engine.Guard(() => more = routine.MoveNext());
            if (!more) { done = true; return; }
            waiting = routine.Current;
            if (waiting is WaitForSeconds w) resumeAt = Time.time + w.seconds;
        }
    }
}
