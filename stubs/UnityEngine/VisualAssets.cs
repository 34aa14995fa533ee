// Stand-in for UnityEngine's visual and audio assets (Texture, Texture2D, Sprite, Material,
// MaterialPropertyBlock, Mesh, AudioClip, AnimationClip): plain objects that hold their values; nothing is drawn
// or played. A blank placeholder asset (parameterless constructor) is empty: size 0, length 0.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        private int m_Width;
        private int m_Height;

        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
    }

    public class Sprite : Object
    {
        private Texture2D m_Texture;
        private Rect m_Rect;
        private Vector2 m_Pivot;

        public Sprite() { }

        // The pivot is given normalized (0..1 over the rect), as Unity takes it.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite s = new Sprite();
            s.m_Texture = texture;
            s.m_Rect = rect;
            s.m_Pivot = pivot;
            if (texture != null) s.name = texture.name;
            return s;
        }

        public Texture2D texture { get { return m_Texture; } }
        public Rect rect { get { return m_Rect; } }

        // Sprite.Create's default; UI images size themselves by it (see Image.SetNativeSize).
        internal float pixelsPerUnit { get { return 100f; } }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();

        public Material() { }

        // Unset properties read as 0 / transparent black, as a shader without them answers.
        public void SetFloat(string name, float value) { m_Floats[name] = value; }
        public float GetFloat(string name) { float v; return m_Floats.TryGetValue(name, out v) ? v : 0f; }
        public void SetColor(string name, Color value) { m_Colors[name] = value; }
        public Color GetColor(string name) { Color c; return m_Colors.TryGetValue(name, out c) ? c : new Color(0f, 0f, 0f, 0f); }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public bool HasProperty(string name) { return true; }
    }

    public sealed class MaterialPropertyBlock
    {
        private readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();

        public void SetFloat(string name, float value) { m_Floats[name] = value; }
        public void SetInt(string name, int value) { m_Floats[name] = value; }
        public void SetColor(string name, Color value) { m_Colors[name] = value; }

        internal void CopyFrom(MaterialPropertyBlock other)
        {
            m_Floats.Clear();
            m_Colors.Clear();
            if (other == null) return;
            foreach (var kv in other.m_Floats) m_Floats[kv.Key] = kv.Value;
            foreach (var kv in other.m_Colors) m_Colors[kv.Key] = kv.Value;
        }
    }

    public sealed class Mesh : Object
    {
        private Vector3[] m_Vertices = new Vector3[0];

        public Mesh() { }

        // Unity hands out copies of the array.
        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set { m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        internal Mesh Copy()
        {
            Mesh m = new Mesh();
            m.name = name;
            m.m_Vertices = (Vector3[])m_Vertices.Clone();
            return m;
        }
    }

    public sealed class AudioClip : Object
    {
        public AudioClip() { }

        // Seconds; there is no sound data, so every clip is empty.
        public float length { get { return 0f; } }
    }

    public class AnimationClip : Object
    {
        public AnimationClip() { }
    }
}
