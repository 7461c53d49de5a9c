// Stand-in for the Unity engine's GameObject: components, activation, tags and scene lookups (UnityEngine).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using StubEngine;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        // self = activeSelf; keep = DontDestroyOnLoad; assetRoot = Engine.Prefab;
        // sleeping = made during a scene build, woken after it.
        internal bool self = true, keep, assetRoot, sleeping, dying;

        /// <summary>
        /// Any string is accepted here, unlike Unity, which rejects setting a tag that is not
        /// defined in the project.
        /// </summary>
        public string tag { get; set; }
        /// <summary>
        /// Any int is stored, unlike Unity, which only accepts layers 0 to 31 and reports an error
        /// for others.
        /// </summary>
        public int layer { get; set; }
        public Transform transform { get; internal set; }

        public GameObject(string name)
        {
            this.name = name;
            tag = "Untagged";
            transform = new Transform();
            transform.go = this;
            comps.Add(transform);
            sleeping = Engine.building;
            Engine.all.Add(this);
            Engine.roots.Add(this);
        }

        public bool activeSelf { get { return self; } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || dying || !self) return false;
                Transform p = transform.parentT;
                return (object)p == null ? !assetRoot : p.go.activeInHierarchy;
            }
        }
        internal bool Asleep { get { return sleeping || ((object)transform.parentT != null && transform.parentT.go.Asleep); } }
        bool ActiveChain { get { return self && ((object)transform.parentT == null || transform.parentT.go.ActiveChain); } }

        public void SetActive(bool value)
        {
            if (self == value) return;
            self = value;
            Refresh();
        }

        internal void Refresh()
        {
            if (Asleep) return;
            foreach (Component c in comps.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null) b.Refresh();
                if (destroyed) return;
            }
            foreach (Transform t in transform.children.ToArray()) t.go.Refresh();
        }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public T GetComponent<T>()
        {
            foreach (Component c in comps) if (c is T) return (T)(object)c;
            return default(T);
        }
        public Component GetComponent(Type type)
        {
            foreach (Component c in comps) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            List<T> l = new List<T>();
            foreach (Component c in comps) if (c is T) l.Add((T)(object)c);
            return l.ToArray();
        }
        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> l = new List<T>();
            Collect(includeInactive, l);
            return l.ToArray();
        }
        void Collect<T>(bool includeInactive, List<T> l)
        {
            if (!includeInactive && !ActiveChain) return;
            foreach (Component c in comps) if (c is T) l.Add((T)(object)c);
            foreach (Transform t in transform.children) t.go.Collect(includeInactive, l);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; (object)t != null; t = t.parentT)
            {
                T c = t.go.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (!type.IsInstanceOfType(transform)) transform.ReplaceWith((Transform)Create(type));
                return transform;
            }
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            Component c = (Component)Create(type);
            c.go = this;
            comps.Add(c);
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null) b.Refresh();
            return c;
        }

        static object Create(Type t)
        {
            // Types without a parameterless constructor are made as Unity does, without one.
            if (t.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                return RuntimeHelpers.GetUninitializedObject(t);
            return Activator.CreateInstance(t, true);
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            dying = true;
            Refresh();
            List<GameObject> tree = new List<GameObject>();
            Tree(tree);
            foreach (GameObject g in tree)
                foreach (Component c in g.comps.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b != null && b.awoken && !b.destroyed) Engine.Send(b, "OnDestroy");
                }
            if ((object)transform.parentT != null) transform.parentT.children.Remove(transform);
            else Engine.roots.Remove(this);
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                foreach (Component c in g.comps) c.destroyed = true;
                Engine.all.Remove(g);
            }
        }
        internal void Tree(List<GameObject> l)
        {
            l.Add(this);
            foreach (Transform t in transform.children) t.go.Tree(l);
        }

        // "A/B" finds a B whose parent is A; a leading "/" anchors the path at the scene root.
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            foreach (GameObject g in Engine.Walk(true))
            {
                Transform t = g.transform;
                bool ok = true;
                for (int i = parts.Length - 1; i >= 0 && ok; i--)
                {
                    if (i == 0 && parts[0] == "" && parts.Length > 1) { ok = (object)t == null; break; }
                    ok = (object)t != null && t.go.name == parts[i];
                    if (ok) t = t.parentT;
                }
                if (ok) return g;
            }
            return null;
        }
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws a
        /// UnityException for it.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject g in Engine.Walk(true)) if (g.tag == tag) return g;
            return null;
        }
    }
}
