// Stand-in for the Unity engine's physics: Rigidbody, box colliders, trigger messages (UnityEngine).
using System;
using System.Collections.Generic;
using StubEngine;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic;
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;

        // World-space box: centre, unit axes, half extents.
        internal void Box(out Vector3 c, Vector3[] axes, out Vector3 half)
        {
            Transform t = transform;
            Quaternion r = t.rotation;
            c = t.TransformPoint(center);
            axes[0] = r * Vector3.right; axes[1] = r * Vector3.up; axes[2] = r * Vector3.forward;
            Vector3 s = Vector3.Scale(size, t.lossyScale) * 0.5f;
            half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
        }
    }

    // One fixed step: move bodies by their velocities, then send trigger enter/exit messages.
    static class PhysicsSim
    {
        internal static Dictionary<long, BoxCollider[]> contacts = new Dictionary<long, BoxCollider[]>();

        internal static void Step(float dt)
        {
            List<GameObject> objs = Engine.Walk(true);
            List<BoxCollider> cols = new List<BoxCollider>();
            foreach (GameObject g in objs)
                foreach (Component c in g.comps)
                {
                    Rigidbody rb = c as Rigidbody;
                    if (rb != null && !rb.isKinematic)
                    {
                        Transform t = rb.transform;
                        // No gravity, drag or mass is applied here, so a body moves only by its
                        // set velocity, unlike a Unity Rigidbody, which uses gravity by default.
                        t.position += rb.velocity * dt;
                        if (rb.angularVelocity.sqrMagnitude > 0)
                            t.rotation = Quaternion.AngleAxis(rb.angularVelocity.magnitude * dt * Mathf.Rad2Deg, rb.angularVelocity) * t.rotation;
                    }
                    BoxCollider bc = c as BoxCollider;
                    // Only box colliders take part, so other Collider types never overlap or get
                    // messages in this stub.
                    if (bc != null && bc.enabled) cols.Add(bc);
                }
            int n = cols.Count;
            Vector3[] cen = new Vector3[n], half = new Vector3[n];
            Vector3[][] axes = new Vector3[n][];
            Rigidbody[] bodies = new Rigidbody[n];
            for (int i = 0; i < n; i++)
            {
                axes[i] = new Vector3[3];
                cols[i].Box(out cen[i], axes[i], out half[i]);
                bodies[i] = cols[i].attachedRigidbody;
            }
            Dictionary<long, BoxCollider[]> now = new Dictionary<long, BoxCollider[]>();
            List<BoxCollider[]> enter = new List<BoxCollider[]>(), exit = new List<BoxCollider[]>();
            for (int i = 0; i < n; i++)
                for (int j = i + 1; j < n; j++)
                {
                    // Pairs of two solid colliders are skipped, so there is no collision response
                    // and no OnCollision messages, unlike Unity.
                    if (!cols[i].isTrigger && !cols[j].isTrigger) continue;
                    if (bodies[i] == null && bodies[j] == null || bodies[i] != null && ReferenceEquals(bodies[i], bodies[j])) continue;
                    if (!Overlap(cen[i], axes[i], half[i], cen[j], axes[j], half[j])) continue;
                    int a = cols[i].GetInstanceID(), b = cols[j].GetInstanceID();
                    long key = a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a;
                    BoxCollider[] pair = { cols[i], cols[j] };
                    now[key] = pair;
                    if (!contacts.ContainsKey(key)) enter.Add(pair);
                }
            // A pair whose collider was destroyed, deactivated or disabled is dropped without a message.
            foreach (KeyValuePair<long, BoxCollider[]> kv in contacts)
                if (!now.ContainsKey(kv.Key) && cols.Contains(kv.Value[0]) && cols.Contains(kv.Value[1])) exit.Add(kv.Value);
            contacts = now;
            foreach (BoxCollider[] p in exit) { Notify(p[0], p[1], "OnTriggerExit"); Notify(p[1], p[0], "OnTriggerExit"); }
            // Only enter and exit are sent; Unity also sends OnTriggerStay on each step while a
            // pair overlaps.
            foreach (BoxCollider[] p in enter) { Notify(p[0], p[1], "OnTriggerEnter"); Notify(p[1], p[0], "OnTriggerEnter"); }
        }

        // Goes to the collider's object and, if different, its Rigidbody's object, as in Unity.
        static void Notify(Collider self, Collider other, string msg)
        {
            if (!self) return;
            Send(self.gameObject, msg, other);
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) Send(rb.gameObject, msg, other);
        }

        static void Send(GameObject g, string msg, Collider other)
        {
            if (!g.activeInHierarchy) return;
            foreach (Component c in g.comps.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && b.awoken && !b.destroyed) Engine.Send(b, msg, other);
            }
        }

        // Separating-axis test of two oriented boxes.
        static bool Overlap(Vector3 ca, Vector3[] A, Vector3 ea, Vector3 cb, Vector3[] B, Vector3 eb)
        {
            float[,] R = new float[3, 3], AR = new float[3, 3];
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++) { R[i, j] = Vector3.Dot(A[i], B[j]); AR[i, j] = Math.Abs(R[i, j]) + 1e-6f; }
            Vector3 d = cb - ca;
            float[] t = { Vector3.Dot(d, A[0]), Vector3.Dot(d, A[1]), Vector3.Dot(d, A[2]) };
            for (int i = 0; i < 3; i++)
                if (Math.Abs(t[i]) > ea[i] + eb[0] * AR[i, 0] + eb[1] * AR[i, 1] + eb[2] * AR[i, 2]) return false;
            for (int j = 0; j < 3; j++)
                if (Math.Abs(t[0] * R[0, j] + t[1] * R[1, j] + t[2] * R[2, j]) > ea[0] * AR[0, j] + ea[1] * AR[1, j] + ea[2] * AR[2, j] + eb[j]) return false;
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                {
                    int i1 = (i + 1) % 3, i2 = (i + 2) % 3, j1 = (j + 1) % 3, j2 = (j + 2) % 3;
                    float ra = ea[i1] * AR[i2, j] + ea[i2] * AR[i1, j], rb = eb[j1] * AR[i, j2] + eb[j2] * AR[i, j1];
                    if (Math.Abs(t[i2] * R[i1, j] - t[i1] * R[i2, j]) > ra + rb) return false;
                }
            return true;
        }
    }
}
