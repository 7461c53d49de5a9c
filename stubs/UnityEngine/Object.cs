// Stand-in for the Unity engine: Object, Component, Behaviour, MonoBehaviour, coroutines and Instantiate (UnityEngine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using StubEngine;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        string objName;
        int id;
        static int lastId;
        internal bool destroyed;

        public virtual string name { get { return objName; } set { objName = value; } }
        /// <summary>
        /// Each ID is handed out on the first call, counting up from 1, whereas Unity gives an
        /// object its instance ID when the object is created.
        /// </summary>
        public int GetInstanceID() { if (id == 0) id = ++lastId; return id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, Quaternion.identity); }
        public static void Destroy(Object obj) { if (obj) Engine.pendingDestroy.Add(obj); }
        public static void DestroyImmediate(Object obj) { if (obj) obj.DestroyNow(); }
        /// <summary>
        /// This marks the object even when it is not a root, whereas Unity applies
        /// DontDestroyOnLoad only to root GameObjects and warns otherwise.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject g = obj as GameObject ?? (obj is Component ? ((Component)obj).gameObject : null);
            if (g) g.keep = true;
        }

        internal virtual void DestroyNow() { destroyed = true; }
        internal Object Copy() { Object o = (Object)MemberwiseClone(); o.id = 0; o.destroyed = false; return o; }
        internal virtual Object CloneAsset() { Object o = Copy(); o.name = name + "(Clone)"; return o; }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        /// <summary>
        /// Only the getter is overridden, so setting name on a component changes a field this
        /// getter never reads, whereas in Unity it renames the GameObject.
        /// </summary>
        public override string name { get { return go.name; } }
        public Rigidbody rigidbody { get { return go.rigidbody; } }
        public Renderer renderer { get { return go.renderer; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }

        /// <summary>
        /// Destroying a Transform is silently ignored here; Unity also refuses, but logs an error.
        /// </summary>
        internal override void DestroyNow() { if (!destroyed && !(this is Transform)) Remove(); }
        internal virtual void Remove() { go.comps.Remove(this); destroyed = true; }
        internal virtual void ResetClone() { }
        internal virtual void OnCloned() { }
    }

    public class Behaviour : Component
    {
        internal bool disabled;
        public bool enabled
        {
            get { return !disabled; }
            set { if (disabled == value) { disabled = !value; EnabledChanged(); } }
        }
        internal virtual void EnabledChanged() { }
        public virtual bool isActiveAndEnabled { get { return !disabled && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, on, started, startQueued, wasActive, dead;

        public override bool isActiveAndEnabled { get { return on; } }
        internal override void EnabledChanged() { Refresh(); }
        internal override void ResetClone() { awoken = on = started = startQueued = wasActive = dead = false; }

        // Brings the messages in line with the object's state: Awake once when first active,
        // OnEnable/OnDisable on changes, coroutines end when the object goes inactive.
        internal void Refresh()
        {
            if (destroyed || go.Asleep) return;
            bool act = !dead && go.activeInHierarchy;
            if (act && !awoken)
            {
                awoken = wasActive = true;
                Engine.behaviours.Add(this);
                Engine.Send(this, "Awake");
                if (destroyed) return;
                act = !dead && go.activeInHierarchy;
            }
            if (!act && wasActive) StopAllCoroutines();
            wasActive = act;
            bool want = act && !disabled;
            if (want && !on)
            {
                on = true;
                if (!started && !startQueued) { startQueued = true; Engine.starts.Add(this); }
                Engine.Send(this, "OnEnable");
            }
            else if (!want && on)
            {
                on = false;
                Engine.Send(this, "OnDisable");
            }
        }

        internal override void Remove()
        {
            dead = true;
            Refresh();
            if (awoken) Engine.Send(this, "OnDestroy");
            base.Remove();
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Engine.Message(GetType(), methodName, value == null ? 0 : 1);
            if (m == null) { Debug.Log("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
            return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, args), methodName);
        }
        public void StopCoroutine(string methodName) { Stop(c => c.name == methodName); }
        public void StopAllCoroutines() { Stop(c => true); }
        void Stop(Predicate<Coroutine> match)
        {
            foreach (Coroutine c in Engine.coroutines) if (ReferenceEquals(c.owner, this) && match(c)) c.done = true;
        }
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal bool done;
        object wait;
        int waitFrame;
        double waitUntil;

        internal void Advance()
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { done = true; Engine.Log(e); return; }
            if (done) return;
            if (!more) { done = true; return; }
            wait = routine.Current;
            waitFrame = Engine.frame;
            if (wait is WaitForSeconds) waitUntil = Engine.time + ((WaitForSeconds)wait).seconds - 1e-6;
            // A yielded IEnumerator runs as a nested coroutine that this one waits for.
            if (wait is IEnumerator) wait = owner.StartCoroutine((IEnumerator)wait);
        }

        // yield null resumes on the next frame, WaitForSeconds once scaled time has passed.
        internal bool Ready
        {
            get
            {
                if (Engine.frame <= waitFrame) return false;
                if (wait is WaitForSeconds) return Engine.time >= waitUntil;
                if (wait is Coroutine) return ((Coroutine)wait).done;
                return true;
            }
        }
    }

    // Instantiate: copies a hierarchy with its components, re-pointing references into the copy.
    static class Cloner
    {
        internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
        {
            GameObject src = original as GameObject;
            if (src == null && !(original is Component)) return original.CloneAsset();
            if (src == null) src = ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(src, map);
            copy.name = src.name + "(Clone)";
            foreach (Object o in map.Values)
            {
                Component c = o as Component;
                if (c == null || c is Transform) continue;
                Remap(c, map);
                c.OnCloned();
            }
            if (position.HasValue)
            {
                copy.transform.localPosition = position.Value;
                copy.transform.localRotation = rotation;
            }
            copy.Refresh();
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(src.name);
            g.tag = src.tag;
            g.layer = src.layer;
            g.self = src.self;
            map[src] = g;
            g.comps.Clear();
            foreach (Component c in src.comps)
            {
                // Each field is copied as it stands, including private fields with no
                // SerializeField, whereas Unity's Instantiate copies only serialized fields.
                Component k = (Component)c.Copy();
                k.go = g;
                k.ResetClone();
                g.comps.Add(k);
                map[c] = k;
            }
            g.transform = (Transform)g.comps[0];
            foreach (Transform ch in src.transform.children)
            {
                GameObject cg = CopyTree(ch.go, map);
                Engine.roots.Remove(cg);
                cg.transform.parentT = g.transform;
                g.transform.children.Add(cg.transform);
            }
            return g;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c), nv = Remap(v, map);
                    if (!ReferenceEquals(v, nv)) f.SetValue(c, nv);
                }
            }
        }

        // Lists and arrays are copied so the copy never shares them with the original.
        static object Remap(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            Object m;
            if (o != null) return map.TryGetValue(o, out m) ? m : o;
            if (v is UnityEventBase) return ((UnityEventBase)v).Copy();
            Array a = v as Array;
            if (a != null)
            {
                a = (Array)a.Clone();
                if (!a.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < a.Length; i++) a.SetValue(Remap1(a.GetValue(i), map), i);
                return a;
            }
            IList l = v as IList;
            if (l != null && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object x in l) n.Add(Remap1(x, map));
                return n;
            }
            return v;
        }

        static object Remap1(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object, m;
            return o != null && map.TryGetValue(o, out m) ? m : v;
        }
    }
}
