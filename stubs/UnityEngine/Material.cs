// Stand-in for the Unity engine: materials and shaders. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> cache = new Dictionary<string, Shader>();

        /// <summary>Queue the shader draws in: 3000 for transparent and particle shaders, else 2000.</summary>
        public int renderQueue { get; internal set; }

        /// <summary>The shader of that name; one object per name. Null for a null or empty name.</summary>
        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            Shader s;
            if (!cache.TryGetValue(name, out s) || s == null)
            {
                // Any non-empty name gets a shader here, created on first request; Unity's
                // Shader.Find gives null for a name that matches no shader it has.
                s = new Shader();
                s.name = name;
                // The queue is guessed from the name here; in Unity a shader's render queue comes
                // from the Queue tag in the shader itself.
                s.renderQueue = name.Contains("Transparent") || name.StartsWith("Particles/") ? 3000 : 2000;
                cache[name] = s;
            }
            return s;
        }
    }

    /// <summary>A bag of named shader properties. Unset colours read as (0,0,0,0) except "_Color"
    /// (white); unset floats 0; unset textures null; texture scale (1,1) and offset (0,0).</summary>
    public class Material : Object
    {
        Shader m_Shader;
        int m_RenderQueue = -1; // -1: take the shader's queue
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Material(Shader shader) { m_Shader = shader; }

        /// <summary>An independent copy of every property of source (name, shader, queue included).</summary>
        public Material(Material source)
        {
            name = source.name;
            m_Shader = source.m_Shader;
            m_RenderQueue = source.m_RenderQueue;
            CopyPropertiesFrom(source);
        }

        void CopyPropertiesFrom(Material s)
        {
            textures = new Dictionary<string, Texture>(s.textures);
            colors = new Dictionary<string, Color>(s.colors);
            floats = new Dictionary<string, float>(s.floats);
            scales = new Dictionary<string, Vector2>(s.scales);
            offsets = new Dictionary<string, Vector2>(s.offsets);
        }

        protected internal override Object CloneObject()
        {
            var m = (Material)base.CloneObject();
            m.CopyPropertiesFrom(this);
            return m;
        }

        static string K(string n) { return n ?? ""; }

        public Shader shader { get { return m_Shader; } set { m_Shader = value; } }

        public int renderQueue
        {
            get { return m_RenderQueue >= 0 ? m_RenderQueue : (m_Shader != null ? m_Shader.renderQueue : 2000); }
            set { m_RenderQueue = value; }
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

        public void SetTexture(string propertyName, Texture texture) { textures[K(propertyName)] = texture; }
        public Texture GetTexture(string propertyName)
        {
            Texture t;
            return textures.TryGetValue(K(propertyName), out t) ? t : null;
        }

        public void SetColor(string propertyName, Color color) { colors[K(propertyName)] = color; }
        public Color GetColor(string propertyName)
        {
            Color c;
            if (colors.TryGetValue(K(propertyName), out c)) return c;
            return propertyName == "_Color" ? new Color(1f, 1f, 1f, 1f) : new Color(0f, 0f, 0f, 0f);
        }

        public void SetFloat(string propertyName, float value) { floats[K(propertyName)] = value; }
        public float GetFloat(string propertyName)
        {
            float f;
            return floats.TryGetValue(K(propertyName), out f) ? f : 0f;
        }

        public void SetTextureScale(string propertyName, Vector2 scale) { scales[K(propertyName)] = scale; }
        public Vector2 GetTextureScale(string propertyName)
        {
            Vector2 v;
            return scales.TryGetValue(K(propertyName), out v) ? v : new Vector2(1f, 1f);
        }

        public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[K(propertyName)] = offset; }
        public Vector2 GetTextureOffset(string propertyName)
        {
            Vector2 v;
            return offsets.TryGetValue(K(propertyName), out v) ? v : new Vector2(0f, 0f);
        }
    }
}
