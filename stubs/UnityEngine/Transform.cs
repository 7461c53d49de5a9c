// Stand-in for the Unity engine's Transform and RectTransform: hierarchy, local/world pose (UnityEngine).
using System.Collections;
using System.Collections.Generic;
using StubEngine;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;

        internal override void ResetClone() { parentT = null; children = new List<Transform>(); }

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = value.Fixed(); } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }
        public Vector3 localEulerAngles { get { return lr.eulerAngles; } }

        public Vector3 position
        {
            get { return (object)parentT == null ? lp : parentT.TransformPoint(lp); }
            set { lp = (object)parentT == null ? value : parentT.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return (object)parentT == null ? lr : parentT.rotation * lr; }
            set { lr = (object)parentT == null ? value.Fixed() : Quaternion.Inverse(parentT.rotation) * value.Fixed(); }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
        public Vector3 lossyScale { get { return (object)parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 m = Matrix4x4.TRS(lp, lr, ls);
                return (object)parentT == null ? m : parentT.localToWorldMatrix * m;
            }
        }
        public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }
        public Vector3 TransformPoint(Vector3 p) { return localToWorldMatrix.MultiplyPoint3x4(p); }
        public Vector3 InverseTransformPoint(Vector3 p) { return worldToLocalMatrix.MultiplyPoint3x4(p); }

        public void Rotate(Vector3 eulers) { localRotation = lr * Quaternion.Euler(eulers); }
        public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, worldUp);
        }

        public Transform parent { get { return parentT; } }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            if ((object)parentT != null) parentT.children.Remove(this);
            else Engine.roots.Remove(go);
            parentT = p;
            if ((object)p != null) p.children.Add(this);
            else if (!go.assetRoot) Engine.roots.Add(go);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 s = (object)p == null ? Vector3.one : p.lossyScale;
                ls = new Vector3(s.x == 0 ? 0 : ws.x / s.x, s.y == 0 ? 0 : ws.y / s.y, s.z == 0 ? 0 : ws.z / s.z);
            }
            go.Refresh();
        }

        public Transform root { get { Transform t = this; while ((object)t.parentT != null) t = t.parentT; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        // Follows the path below this transform, inactive children included.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform f = null;
                foreach (Transform c in t.children) if (c.go.name == part) { f = c; break; }
                if ((object)f == null) return null;
                t = f;
            }
            return t;
        }
        public Transform FindChild(string path) { return Find(path); }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++) yield return children[i];
        }

        // AddComponent<RectTransform>() swaps the object's Transform for this one, as Unity does.
        internal void ReplaceWith(Transform n)
        {
            n.go = go;
            n.parentT = parentT;
            n.children = children;
            n.lp = lp; n.lr = lr; n.ls = ls;
            foreach (Transform c in children) c.parentT = n;
            if ((object)parentT != null) parentT.children[parentT.children.IndexOf(this)] = n;
            go.comps[0] = n;
            go.transform = n;
            destroyed = true;
        }
    }

    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal }
        public Vector2 anchoredPosition, sizeDelta;
        /// <summary>
        /// The axis is ignored and the size is written straight to sizeDelta.x, whereas Unity works
        /// sizeDelta out from the current anchors for either axis.
        /// </summary>
        public void SetSizeWithCurrentAnchors(Axis axis, float size) { sizeDelta.x = size; }
    }
}
