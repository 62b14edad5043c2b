// Stand-in for UnityEngine (Unity engine): renderers, materials, textures and sprites as property holders; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        internal Texture2D() : this(4, 4) { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        // Reads the size of PNG data (the IHDR chunk); other data leaves the texture as it is.
        internal bool LoadImage(byte[] data)
        {
            // JPG data returns false here and nothing is decoded; Unity's LoadImage also accepts
            // JPG and loads the pixels.
            if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
    }

    public sealed class Sprite : Object
    {
        internal Sprite() { texture = new Texture2D(4, 4); rect = new Rect(0, 0, 4, 4); pixelsPerUnit = 100; }
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100)
        {
            // The pivot is ignored here, whereas Unity's Sprite.Create stores it as the sprite's
            // pivot.
            return new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit };
        }
    }

    public sealed class Mesh : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
        internal Material() { }
        public Material(Material source) { name = source.name; foreach (KeyValuePair<string, object> p in source.m_Props) m_Props[p.Key] = p.Value; }
        T Get<T>(string key) { object v; return m_Props.TryGetValue(key, out v) ? (T)v : default(T); }

        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public void SetFloat(string name, float value) { m_Props[name] = value; }
        public float GetFloat(string name) { return Get<float>(name); }
        public void SetTexture(string name, Texture value) { m_Props[name] = value; }
        public Texture GetTexture(string name) { return Get<Texture>(name); }
        public void SetTextureOffset(string name, Vector2 value) { m_Props[name + "_ST"] = value; }
    }

    public class Renderer : Component
    {
        Material m_Shared, m_Instance;
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public Material sharedMaterial { get { return m_Instance ?? m_Shared; } set { m_Shared = value; m_Instance = null; } }
        // The renderer's own copy of its shared material, made on first use as Unity does.
        public Material material
        {
            get
            {
                if ((object)m_Instance == null) { m_Instance = m_Shared != null ? new Material(m_Shared) : new Material(); m_Instance.name = (m_Shared != null ? m_Shared.name : name) + " (Instance)"; }
                return m_Instance;
            }
            set { m_Instance = value; }
        }
        // The world box of a unit quad under the transform.
        public Bounds bounds { get { Vector3 s = transform.lossyScale; return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z))); } }
    }

    public class MeshRenderer : Renderer { }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[2];
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public int positionCount { get { return m_Positions.Length; } set { System.Array.Resize(ref m_Positions, value); } }
        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
        public Vector3 GetPosition(int index) { return m_Positions[index]; }
        public void SetPositions(Vector3[] positions) { m_Positions = (Vector3[])positions.Clone(); }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public sealed class TrailRenderer : Renderer
    {
        public float startWidth { get; set; } = 1;
    }

    public static class Gizmos
    {
        public static void DrawIcon(Vector3 center, string name) { }
    }
}
