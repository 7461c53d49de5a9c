// Stand-in for the Unity engine's rendering data: renderers, meshes, materials, textures, sprites, Camera, Animator (UnityEngine).
using System;
using System.Collections.Generic;
using StubEngine;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] mats = new Material[0];
        bool own;

        internal override void OnCloned() { own = false; }
        public Material[] sharedMaterials { get { return mats; } set { mats = value ?? new Material[0]; own = false; } }
        // The first access makes this renderer's own copies, named "<name> (Instance)".
        public Material[] materials
        {
            get
            {
                if (!own)
                {
                    own = true;
                    mats = Array.ConvertAll(mats, m => m == null ? null : new Material(m) { name = m.name + " (Instance)" });
                }
                return mats;
            }
        }
        public Material material
        {
            get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
            set { SetFirst(value); own = true; }
        }
        void SetFirst(Material m)
        {
            mats = mats.Length == 0 ? new Material[1] : (Material[])mats.Clone();
            mats[0] = m;
        }
    }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component
    {
        Mesh shared;
        bool own;
        internal override void OnCloned() { own = false; }
        public Mesh sharedMesh { get { return shared; } }
        // Like Unity, the first access copies the shared mesh for this filter alone.
        public Mesh mesh
        {
            get
            {
                if (!own && shared != null) { shared = (Mesh)shared.Copy(); shared.name += " Instance"; }
                own = true;
                return shared;
            }
            set { shared = value; own = true; }
        }
    }

    // Arrays are copied in and out, so a copied Mesh may share them.
    public sealed class Mesh : Object
    {
        Vector3[] verts = new Vector3[0], norms = new Vector3[0];
        Vector2[] uvs = new Vector2[0];
        int[] tris = new int[0];
        public Mesh() { name = ""; }
        public int vertexCount { get { return verts.Length; } }
        public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
        public Vector3[] normals { get { return (Vector3[])norms.Clone(); } set { norms = (Vector3[])value.Clone(); } }
        public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = (Vector2[])value.Clone(); } }
        public int[] triangles { get { return (int[])tris.Clone(); } set { tris = (int[])value.Clone(); } }
    }

    public sealed class Shader : Object
    {
        /// <summary>
        /// Any name gives a new Shader here, never null, whereas Unity returns null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        Dictionary<string, float> floats = new Dictionary<string, float>();
        public Material(Shader shader) { this.shader = shader; name = ""; }
        public Material(Material source)
        {
            name = source.name; shader = source.shader; color = source.color; mainTexture = source.mainTexture;
            floats = new Dictionary<string, float>(source.floats);
        }
        public void SetFloat(string property, float value) { floats[property] = value; }
        internal override Object CloneAsset() { return new Material(this) { name = name + "(Clone)" }; }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { name = ""; this.width = width; this.height = height; }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The pivot argument is ignored and not stored, unlike Unity's Sprite, which keeps it.
            return new Sprite { name = "", texture = texture, rect = rect };
        }
    }

    public class Camera : Behaviour
    {
        // The first enabled Camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject g in Engine.Walk(true))
                    if (g.tag == "MainCamera")
                        foreach (Component c in g.comps)
                        {
                            Camera cam = c as Camera;
                            if (cam != null && cam.enabled) return cam;
                        }
                return null;
            }
        }
    }

    public class Animator : Behaviour
    {
        // The current state of layer 0, set by whoever plays the animation.
        public string stateName = "";
        /// <summary>
        /// Only a line is printed; Unity sets a trigger parameter that the state machine then
        /// consumes.
        /// </summary>
        public void SetTrigger(string name) { Engine.Print("animation: " + gameObject.name + " " + name); }
        /// <summary>
        /// The layer index is ignored, and stateName is returned for any layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(stateName); }
    }

    public struct AnimatorStateInfo
    {
        string state;
        internal AnimatorStateInfo(string state) { this.state = state; }
        public bool IsName(string name) { return name == state || name == "Base Layer." + state; }
    }
}
