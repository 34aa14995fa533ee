// Stand-in for UnityEngine's rendering, audio, animation and camera components and the screen/quality/input
// statics (Renderer, SpriteRenderer, LineRenderer, MeshRenderer, MeshFilter, AudioSource, Animator, Camera, Canvas,
// ParticleSystem, Grid, Screen, SleepTimeout, QualitySettings, Input): they hold their values and answer from
// them (a renderer without a material answers a blank one of its own); nothing is drawn or heard, and there is no
// pointer (no mouse button is ever down).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private bool m_Enabled = true;
        private readonly MaterialPropertyBlock m_Block = new MaterialPropertyBlock();

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public int sortingOrder { get; set; }
        private Material m_SharedMaterial;

        // A renderer whose material the scene does not give holds a blank one of its own, made when first asked.
        public Material sharedMaterial
        {
            get
            {
                if (m_SharedMaterial == null) m_SharedMaterial = new Material();
                return m_SharedMaterial;
            }
        }

        // The stand-in shares one material between sharedMaterial and material (Unity copies it on first use).
        public Material material { get { return sharedMaterial; } set { m_SharedMaterial = value; } }

        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            if (dest == null) throw new System.ArgumentNullException("dest");
            dest.CopyFrom(m_Block);
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties) { m_Block.CopyFrom(properties); }
    }

    public sealed class SpriteRenderer : Renderer
    {
        private Color m_Color = Color.white;

        public Sprite sprite { get; set; }
        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public sealed class MeshRenderer : Renderer
    {
    }

    public sealed class LineRenderer : Renderer
    {
        // Unity's default line has two points.
        private readonly Vector3[] m_Positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds!");
                return;
            }
            m_Positions[index] = position;
        }
    }

    public sealed class MeshFilter : Component
    {
        private Mesh m_SharedMesh;
        private Mesh m_InstanceMesh;

        // As Unity: reading .mesh gives this filter its own copy of the shared mesh (an empty mesh when none).
        public Mesh mesh
        {
            get
            {
                if (m_InstanceMesh == null)
                {
                    m_InstanceMesh = m_SharedMesh != null ? m_SharedMesh.Copy() : new Mesh();
                    m_SharedMesh = m_InstanceMesh;
                }
                return m_InstanceMesh;
            }
            set { m_SharedMesh = value; m_InstanceMesh = value; }
        }
    }

    public sealed class AudioSource : Behaviour
    {
        private float m_Volume = 1f;
        private bool m_Playing;
        private float m_StartTime;

        public AudioClip clip { get; set; }
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }

        // Playing lasts the clip's length on the simulated clock (for ever when looping).
        public bool isPlaying
        {
            get
            {
                if (!m_Playing || clip == null) return false;
                if (loop) return true;
                return Time.time - m_StartTime < clip.length;
            }
        }

        public void Play()
        {
            m_Playing = clip != null;
            m_StartTime = Time.time;
        }

        public void PlayOneShot(AudioClip clip) { }
    }

    public class Animator : Behaviour
    {
        private readonly HashSet<string> m_Triggers = new HashSet<string>();
        private string m_State;

        // There is no controller to move between states: the animator keeps what it was told.
        public void Play(string stateName, int layer) { m_State = stateName; }

        public void SetTrigger(string name) { m_Triggers.Add(name); }
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
    }

    public sealed class Camera : Behaviour
    {
        private static Camera s_Main;

        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; } = true;
        public float fieldOfView { get; set; } = 60f;

        // The first camera tagged "MainCamera"; scenes are not written, so when there is none a placeholder
        // camera object is created on demand (it lives until its scene is unloaded).
        public static Camera main
        {
            get
            {
                if (s_Main != null && s_Main.gameObject.activeInHierarchy) return s_Main;
                Camera[] all = FindObjectsOfType<Camera>();
                for (int i = 0; i < all.Length; i++)
                {
                    if (all[i] != null && all[i].CompareTag("MainCamera"))
                    {
                        s_Main = all[i];
                        return s_Main;
                    }
                }
                GameObject go = new GameObject("Main Camera");
                go.tag = "MainCamera";
                s_Main = go.AddComponent<Camera>();
                return s_Main;
            }
        }
    }

    public sealed class ParticleSystem : Component
    {
        private float m_Duration = 5f;
        private bool m_Loop = true;
        private float m_ShapeRadius = 1f;
        private bool m_Playing;
        private float m_StartTime;

        // Modules are handles onto their particle system: setting a value on a copy changes the system.
        public struct MainModule
        {
            private readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem system) { m_System = system; }
            public float duration { get { return m_System.m_Duration; } set { m_System.m_Duration = value; } }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem m_System;
            internal ShapeModule(ParticleSystem system) { m_System = system; }
            public float radius { get { return m_System.m_ShapeRadius; } set { m_System.m_ShapeRadius = value; } }
        }

        public MainModule main { get { return new MainModule(this); } }
        public ShapeModule shape { get { return new ShapeModule(this); } }

        public bool isPlaying
        {
            get { return m_Playing && (m_Loop || Time.time - m_StartTime < m_Duration); }
        }

        // As Unity, Play and Stop reach the particle systems below this one too.
        public void Play()
        {
            float now = Time.time;
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) { p.m_Playing = true; p.m_StartTime = now; }
        }

        public void Stop()
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.m_Playing = false;
        }
    }

    // Rectangular cell layout: cell (i, j, k) starts at local position (i, j, k) * cellSize.
    public sealed class Grid : Behaviour
    {
        public Vector3 cellSize { get; set; } = new Vector3(1f, 1f, 0f);

        private Vector3 CellToLocal(Vector3Int cell)
        {
            return new Vector3(cell.x * cellSize.x, cell.y * cellSize.y, cell.z * cellSize.z);
        }

        private static int ToCell(float v, float step)
        {
            if (step == 0f) return 0;
            return Mathf.FloorToInt(v / step);
        }

        public Vector3 CellToWorld(Vector3Int cellPosition) { return transform.TransformPoint(CellToLocal(cellPosition)); }

        public Vector3Int WorldToCell(Vector3 worldPosition)
        {
            Vector3 local = transform.InverseTransformPoint(worldPosition);
            return new Vector3Int(ToCell(local.x, cellSize.x), ToCell(local.y, cellSize.y), ToCell(local.z, cellSize.z));
        }

        public Bounds GetBoundsLocal(Vector3Int cellPosition)
        {
            Vector3 size = cellSize;
            return new Bounds(CellToLocal(cellPosition) + size * 0.5f, size);
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        internal const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class QualitySettings
    {
        private const int LevelCount = 6;
        private static int s_Level = 2;

        public static int GetQualityLevel() { return s_Level; }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { s_Level = Mathf.Clamp(index, 0, LevelCount - 1); }

        public static void DecreaseLevel(bool applyExpensiveChanges = false)
        {
            if (s_Level > 0) s_Level--;
        }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
    }
}
