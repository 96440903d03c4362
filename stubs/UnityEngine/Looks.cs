// Stand-in for the Unity engine (not the real thing): looks (sprites, renderers, animators, particles, sorting).
// Nothing is drawn: every value is kept so the game and the host can read it back.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        [SerializeField] private Vector2 m_Size = new Vector2(1f, 1f);

        // A blank placeholder sprite, named after what it shows, width x height units, pivot at the centre.
        public Sprite(string name, float width = 1f, float height = 1f) { this.name = name; m_Size = new Vector2(width, height); }
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(m_Size.x, m_Size.y, 0f));
    }

    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material(string name = "Material") { this.name = name; }
    }

    public static class SortingLayer
    {
        private static readonly List<string> s_Names = new List<string> { "Default" };

        // A stable id per name ("Default" is 0); a name is given the next id the first time it is seen.
        public static int NameToID(string name)
        {
            if (name == null) return 0;
            int i = s_Names.IndexOf(name);
            if (i < 0) { s_Names.Add(name); i = s_Names.Count - 1; }
            return i;
        }
        public static string IDToName(int id) => id >= 0 && id < s_Names.Count ? s_Names[id] : null;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public int sortingLayerID { get => SortingLayer.NameToID(sortingLayerName); set => sortingLayerName = SortingLayer.IDToName(value) ?? "Default"; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        [SerializeField] private bool m_HasSize;
        [SerializeField] private Vector2 m_Size;

        // The sprite's own size until a size is set (as in the sliced / tiled draw modes).
        public Vector2 size
        {
            get
            {
                if (m_HasSize) return m_Size;
                if (sprite == null) return Vector2.zero;
                Vector3 s = sprite.bounds.size;
                return new Vector2(s.x, s.y);
            }
            set { m_Size = value; m_HasSize = true; }
        }

        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector2 s = size;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x * scale.x), Mathf.Abs(s.y * scale.y), 0f));
            }
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly float m_Length;
        internal AnimatorStateInfo(float length) { m_Length = length; }
        public float length => m_Length;
    }

    public class Animator : Behaviour
    {
        private static readonly Dictionary<int, string> s_Names = new Dictionary<int, string>();
        private readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();

        // Host side: the length of every state's clip (serialized, so a clone of a prefab keeps it).
        public float stateLength = 1f;
        // Host side read-back: the last trigger set and the last state played (names, or "#hash" for unknown hashes).
        public string LastTrigger { get; private set; }
        public string CurrentState { get; private set; }

        // FNV-1a: stable across runs; names are remembered so triggers and states set by hash read back by name.
        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name) { h ^= c; h *= 16777619; }
            int r = (int)h;
            s_Names[r] = name;
            return r;
        }

        private static string NameOf(int hash) => s_Names.TryGetValue(hash, out var n) ? n : "#" + hash;

        public void SetTrigger(string name) => LastTrigger = name;
        public void SetTrigger(int id) => LastTrigger = NameOf(id);
        public void SetFloat(string name, float value) => m_Floats[name] = value;
        public float GetFloat(string name) => m_Floats.TryGetValue(name, out var v) ? v : 0f;
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) { CurrentState = NameOf(stateNameHash); Schedule(); }

        // Host side: the method that an animation event at the end of each clip calls on the object's scripts
        // (none when empty). A clip starts when the Animator is enabled (its default state) or played.
        public string endEvent;
        private float m_EventTime;
        private static readonly List<Animator> s_Playing = new List<Animator>();

        private void OnEnable() => Schedule();
        private void OnDisable() => s_Playing.Remove(this);
        private void Schedule()
        {
            if (string.IsNullOrEmpty(endEvent) || !isActiveAndEnabled) return;
            m_EventTime = Time.time + stateLength;
            if (!s_Playing.Contains(this)) s_Playing.Add(this);
        }
        internal static void Tick()
        {
            foreach (var a in s_Playing.ToArray())
                if (a == null) s_Playing.Remove(a);
                else if (Time.time >= a.m_EventTime - 1e-4f) { s_Playing.Remove(a); Engine.SendMessage(a.gameObject, a.endEvent); }
        }
        internal static void ResetAll() => s_Playing.Clear();
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(stateLength);
    }

    public class ParticleSystem : Component
    {
        [SerializeField] private float m_Duration = 5f;
        [SerializeField] private bool m_Loop = true;
        [SerializeField] private float m_StartSpeed = 5f;
        [SerializeField] private Vector3 m_ShapeScale = Vector3.one;
        private bool m_Playing;
        private float m_PlayTime;

        // Host side read-back: particles emitted by Emit(count).
        public int EmittedCount { get; private set; }

        public MainModule main => new MainModule(this);
        public ShapeModule shape => new ShapeModule(this);
        public float startSpeed { get => m_StartSpeed; set => m_StartSpeed = value; }
        public bool isPlaying => m_Playing && (m_Loop || Time.time - m_PlayTime < m_Duration);

        public void Play() { m_Playing = true; m_PlayTime = Time.time; }
        public void Stop() => m_Playing = false;
        public void Emit(int count) { if (count > 0) EmittedCount += count; }

        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        // Modules are views that write through to their system, as Unity's are.
        public struct MainModule
        {
            private readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem system) { m_System = system; }
            public float duration { get => m_System.m_Duration; set => m_System.m_Duration = value; }
            public bool loop { get => m_System.m_Loop; set => m_System.m_Loop = value; }
            public MinMaxCurve startSpeed { get => m_System.m_StartSpeed; set => m_System.m_StartSpeed = value.constant; }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem m_System;
            internal ShapeModule(ParticleSystem system) { m_System = system; }
            public Vector3 scale { get => m_System.m_ShapeScale; set => m_System.m_ShapeScale = value; }
        }
    }
}

namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public int sortingLayerID { get => SortingLayer.NameToID(sortingLayerName); set => sortingLayerName = SortingLayer.IDToName(value) ?? "Default"; }
    }
}
