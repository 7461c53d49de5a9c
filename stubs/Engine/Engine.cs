// Stand-in for the Unity engine's player loop: the driver that runs scenes, frames, time, input and printing (StubEngine, not Unity API).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace StubEngine
{
    public static class Engine
    {
        public static readonly List<Action> OnReset = new List<Action>();
        public static Action<string> Output;
        public static List<string> Printed = new List<string>();
        public static int Loads;

        internal static readonly List<GameObject> roots = new List<GameObject>(), all = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>(), starts = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<UnityEngine.Object> pendingDestroy = new List<UnityEngine.Object>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysNext = new HashSet<KeyCode>();
        internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        internal static bool building, inFixed, inStep, loadedOnce;
        internal static int frame, levelIndex = -1, pendingLevel = -1;
        internal static string levelName = "";
        internal static double time, real, fixedTime, dt;
        internal static float timeScale = 1;
        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();

        public static void Reset(string prefsFile)
        {
            foreach (GameObject g in all)
            {
                g.destroyed = true;
                foreach (Component c in g.comps) c.destroyed = true;
            }
            all.Clear(); roots.Clear(); behaviours.Clear(); starts.Clear(); coroutines.Clear(); pendingDestroy.Clear();
            keysDown.Clear(); keysNext.Clear(); scenes.Clear(); PhysicsSim.contacts.Clear(); Printed.Clear();
            building = inFixed = inStep = loadedOnce = false;
            frame = 0; levelIndex = pendingLevel = -1; levelName = "";
            time = real = fixedTime = dt = 0;
            timeScale = 1;
            PlayerPrefs.Open(prefsFile);
            // The generator is seeded with 0 on every reset, so random values repeat from run to
            // run, unlike Unity, which seeds its Random differently at each start.
            UnityEngine.Random.rng = new System.Random(0);
            foreach (Action a in OnReset) a();
        }

        public static void RegisterScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

        public static void Step()
        {
            inStep = true;
            try
            {
                // Every frame lasts exactly 0.02 s of unscaled time, unlike Unity, whose frame
                // length follows the real clock; so at time scale 1 each frame runs exactly one
                // fixed step, and at 0.5 one fixed step every second frame.
                frame++;
                real += 0.02;
                dt = 0.02 * timeScale;
                time += dt;
                keysDown.Clear(); keysDown.UnionWith(keysNext); keysNext.Clear();
                RunStarts();
                // Fixed steps of 0.02 s run as scaled time builds up.
                while (fixedTime + 0.02 <= time + 1e-9)
                {
                    fixedTime += 0.02;
                    inFixed = true;
                    try { Each("FixedUpdate"); PhysicsSim.Step(0.02f); }
                    finally { inFixed = false; }
                }
                Each("Update");
                foreach (Coroutine c in coroutines.ToArray()) if (!c.done && c.Ready) c.Advance();
                coroutines.RemoveAll(c => c.done);
                Each("LateUpdate");
                keysDown.Clear();
                while (pendingDestroy.Count > 0)
                {
                    UnityEngine.Object[] l = pendingDestroy.ToArray();
                    pendingDestroy.Clear();
                    foreach (UnityEngine.Object o in l) UnityEngine.Object.DestroyImmediate(o);
                }
                if (pendingLevel >= 0) { int l = pendingLevel; pendingLevel = -1; Load(l); }
                behaviours.RemoveAll(b => b.destroyed);
            }
            finally { inStep = false; }
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / 0.02); i > 0; i--) Step();
        }

        public static void Print(string line)
        {
            Printed.Add(line);
            if (Output != null) Output(line);
        }

        public static void PressKey(KeyCode key) { keysNext.Add(key); }

        public static GameObject Prefab(GameObject go)
        {
            Transform t = go.transform;
            if ((object)t.parentT != null) { t.parentT.children.Remove(t); t.parentT = null; }
            roots.Remove(go);
            go.assetRoot = true;
            go.Refresh();
            return go;
        }

        public static IEnumerable<GameObject> Roots() { return roots.ToArray(); }

        // A load asked for in a frame happens at its end; the first one, outside a frame, at once.
        internal static void RequestLoad(int index)
        {
            if (!inStep && levelIndex < 0) Load(index);
            else pendingLevel = index;
        }

        static void Load(int index)
        {
            foreach (GameObject g in roots.ToArray()) if (!g.keep) g.DestroyNow();
            Loads++;
            levelIndex = index;
            levelName = scenes[index].Key;
            building = true;
            try { scenes[index].Value(); }
            finally { building = false; }
            foreach (GameObject g in all.ToArray()) g.sleeping = false;
            foreach (GameObject g in roots.ToArray()) if (!g.destroyed) g.Refresh();
            // Unity sends no OnLevelWasLoaded for the first scene.
            if (loadedOnce)
                foreach (MonoBehaviour b in behaviours.ToArray())
                    if (!b.destroyed && b.gameObject.activeInHierarchy) Send(b, "OnLevelWasLoaded", index);
            loadedOnce = true;
        }

        static void RunStarts()
        {
            while (starts.Count > 0)
            {
                MonoBehaviour[] l = starts.ToArray();
                starts.Clear();
                foreach (MonoBehaviour b in l)
                {
                    b.startQueued = false;
                    if (b.destroyed || b.started || !b.on) continue;
                    b.started = true;
                    Send(b, "Start");
                }
            }
        }

        static void Each(string msg)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.on && b.started && !b.destroyed) Send(b, msg);
        }

        // Active objects of the scene (or all of them), parents before children.
        internal static List<GameObject> Walk(bool activeOnly)
        {
            List<GameObject> l = new List<GameObject>();
            foreach (GameObject r in roots.ToArray()) Walk(r, activeOnly, l);
            return l;
        }
        static void Walk(GameObject g, bool activeOnly, List<GameObject> l)
        {
            if (g.destroyed || activeOnly && (!g.activeSelf || g.dying)) return;
            l.Add(g);
            foreach (Transform t in g.transform.children) Walk(t.gameObject, activeOnly, l);
        }

        // Calls a message (private or public, declared in the class or a base class). An exception
        // is printed as Unity logs it, and the frame goes on.
        internal static void Send(MonoBehaviour b, string msg, params object[] args)
        {
            MethodInfo m = Message(b.GetType(), msg, args.Length);
            if (m == null) return;
            try
            {
                object r = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
                if (r is IEnumerator) b.StartCoroutine((IEnumerator)r);
            }
            catch (Exception e) { Log(e); }
        }

        /// <summary>
        /// An exception prints only as a single line with its type name and message, with no stack
        /// trace, where Unity's console log of an exception carries the trace.
        /// </summary>
        internal static void Log(Exception e) { Print("log: " + e.GetType().Name + ": " + e.Message); }

        internal static MethodInfo Message(Type type, string name, int args)
        {
            var key = (type, name, args);
            MethodInfo found;
            if (messages.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= args && (found == null || m.GetParameters().Length > found.GetParameters().Length)) found = m;
            messages[key] = found;
            return found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (owner.dead || !owner.gameObject.activeInHierarchy)
            {
                Print("log: Coroutine couldn't be started because the the game object '" + owner.gameObject.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine, name = name };
            coroutines.Add(c);
            c.Advance();
            return c;
        }
    }
}
