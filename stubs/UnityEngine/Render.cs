// Stand-in for Unity's renderers, materials, shaders and meshes (UnityEngine): data holders; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Component
    {
        public Renderer renderer { get { return GetComponent(typeof(Renderer)) as Renderer; } }
    }

    public sealed partial class GameObject
    {
        public Renderer renderer { get { return GetComponent(typeof(Renderer)) as Renderer; } }
    }

    public class Shader : Object
    {
        Shader(string name) { this.name = name; }

        static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader>();

        // Every name is a shader here: the first Find of a name makes it, later ones return the same object.
        public static Shader Find(string name)
        {
            if (name == null) return null;
            Shader s;
            if (!known.TryGetValue(name, out s)) known[name] = s = new Shader(name);
            return s;
        }
    }

    public class Material : Object
    {
        // One named property: a colour, a float, or a texture with its offset.
        struct Property
        {
            public string name;
            public Color color;
            public float value;
            public Texture texture;
            public Vector2 offset;
        }

        public Shader shader;
        List<Property> properties = new List<Property>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = "";
            SetColor("_Color", Color.white);
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            properties = new List<Property>(source.Props);
        }

        List<Property> Props { get { return properties ?? (properties = new List<Property>()); } }

        int IndexOf(string name)
        {
            List<Property> ps = Props;
            for (int i = 0; i < ps.Count; i++) if (ps[i].name == name) return i;
            return -1;
        }

        Property Get(string name)
        {
            int i = IndexOf(name);
            return i < 0 ? new Property { name = name } : Props[i];
        }

        void Put(Property p)
        {
            int i = IndexOf(p.name);
            if (i < 0) Props.Add(p); else Props[i] = p;
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

        /// <summary>
        /// Unlike Unity, where this asks whether the material's shader has the property, this stub
        /// answers true only for names set on this material; the constructor from a shader sets
        /// _Color, and the copy constructor copies the source's names.
        /// </summary>
        public bool HasProperty(string propertyName) { return IndexOf(propertyName) >= 0; }

        public Color GetColor(string propertyName) { return Get(propertyName).color; }
        public void SetColor(string propertyName, Color color) { Property p = Get(propertyName); p.color = color; Put(p); }
        public float GetFloat(string propertyName) { return Get(propertyName).value; }
        public void SetFloat(string propertyName, float value) { Property p = Get(propertyName); p.value = value; Put(p); }
        public Texture GetTexture(string propertyName) { return Get(propertyName).texture; }
        public void SetTexture(string propertyName, Texture texture) { Property p = Get(propertyName); p.texture = texture; Put(p); }
        public Vector2 GetTextureOffset(string propertyName) { return Get(propertyName).offset; }
        public void SetTextureOffset(string propertyName, Vector2 offset) { Property p = Get(propertyName); p.offset = offset; Put(p); }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public bool castShadows = true;
        public int lightmapIndex = -1;
        Material[] shared = new Material[0];
        // Materials this renderer made for itself (what .material/.materials hand out), so they are copied only once.
        [NonSerialized] List<Material> own = new List<Material>();

        List<Material> Own { get { return own ?? (own = new List<Material>()); } }

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])shared.Clone(); }
            set { shared = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        // Like Unity, the first read gives this renderer its own copy, named "… (Instance)".
        public Material material
        {
            get { return shared.Length > 0 ? Instanced(0) : null; }
            set { sharedMaterial = value; if (value != null) Own.Add(value); }
        }

        public Material[] materials
        {
            get
            {
                Material[] result = new Material[shared.Length];
                for (int i = 0; i < shared.Length; i++) result[i] = Instanced(i);
                return result;
            }
            set
            {
                sharedMaterials = value;
                foreach (Material m in shared) if (m != null) Own.Add(m);
            }
        }

        Material Instanced(int i)
        {
            Material m = shared[i];
            if (m == null || Own.Contains(m)) return m;
            Material copy = new Material(m);
            copy.name = m.name + " (Instance)";
            shared[i] = copy;
            Own.Add(copy);
            return copy;
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public bool useWorldSpace = true;
        internal Vector3[] positions = new Vector3[2];
        internal float startWidth = 1f, endWidth = 1f;
        internal Color startColor = Color.white, endColor = Color.white;

        public void SetVertexCount(int count) { Array.Resize(ref positions, Math.Max(0, count)); }
        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= positions.Length) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
            positions[index] = position;
        }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        Vector2[] uvs = new Vector2[0];
        int[] tris = new int[0];
        Bounds box;

        public Mesh() { name = ""; }

        static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }

        // Like Unity, the arrays are copies both ways: change one and assign it back.
        public Vector3[] vertices
        {
            get { return Copy(verts); }
            set { verts = Copy(value); RecalculateBounds(); }
        }
        public Vector2[] uv { get { return Copy(uvs); } set { uvs = Copy(value); } }
        public int[] triangles
        {
            get { return Copy(tris); }
            set
            {
                int[] t = Copy(value);
                // This stub checks only that each index falls inside the current vertices; Unity
                // also rejects an index count that is not a multiple of 3.
                foreach (int i in t)
                    if (i < 0 || i >= verts.Length) { Debug.LogError("Mesh.triangles is out of bounds."); return; }
                tris = t;
            }
        }
        public Bounds bounds { get { return box; } set { box = value; } }

        public void RecalculateBounds()
        {
            if (verts.Length == 0) { box = new Bounds(); return; }
            Bounds b = new Bounds(verts[0], Vector3.zero);
            foreach (Vector3 v in verts) b.Encapsulate(v);
            box = b;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        [NonSerialized] Mesh own;

        // Like Unity, the first read gives this filter its own copy of the shared mesh.
        public Mesh mesh
        {
            get
            {
                if (sharedMesh == null) { sharedMesh = own = new Mesh(); return own; }
                if (sharedMesh != own)
                {
                    Mesh copy = Object.Instantiate(sharedMesh);
                    copy.name = sharedMesh.name + " Instance";
                    sharedMesh = own = copy;
                }
                return own;
            }
            set { sharedMesh = own = value; }
        }
    }
}
