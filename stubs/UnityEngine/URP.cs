// Stand-in for the Universal Render Pipeline (not the real thing): 2D lights, volumes and their post-processing settings.
// Nothing is drawn: every value is kept so the game and the host can read it back.
using System;
using System.Collections.Generic;

namespace UnityEngine.Experimental.Rendering.Universal
{
    public class Light2D : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
    }
}

namespace UnityEngine.Rendering
{
    public class Volume : Behaviour
    {
        public VolumeProfile sharedProfile;
        private VolumeProfile m_InternalProfile;

        // As Unity's: the first read makes this volume its own copy of the shared profile's components.
        public VolumeProfile profile
        {
            get
            {
                if (m_InternalProfile == null)
                {
                    m_InternalProfile = ScriptableObject.CreateInstance<VolumeProfile>();
                    if (sharedProfile != null)
                        foreach (var item in sharedProfile.components)
                            m_InternalProfile.components.Add(Object.Instantiate(item));
                }
                return m_InternalProfile;
            }
            set => m_InternalProfile = value;
        }
    }

    public class VolumeProfile : ScriptableObject
    {
        public List<VolumeComponent> components = new List<VolumeComponent>();

        // Host side: adds a new component of type T (the editor's "Add Override").
        public T Add<T>() where T : VolumeComponent
        {
            // Unity's VolumeProfile.Add throws when the profile already holds a component of that
            // type; this stub has no such check and adds a second one, which TryGet never returns
            // because it stops at the first match.
            var c = ScriptableObject.CreateInstance<T>();
            components.Add(c);
            return c;
        }

        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            foreach (var c in components)
                if (c != null && c.GetType() == typeof(T)) { component = (T)c; return true; }
            component = null;
            return false;
        }
    }

    public class VolumeComponent : ScriptableObject
    {
        public bool active = true;
    }

    [Serializable]
    public abstract class VolumeParameter
    {
        public bool overrideState;
    }

    [Serializable]
    public class VolumeParameter<T> : VolumeParameter
    {
        [SerializeField] protected T m_Value;
        public VolumeParameter() { }
        public VolumeParameter(T value, bool overrideState = false) { m_Value = value; this.overrideState = overrideState; }
        public virtual T value { get => m_Value; set => m_Value = value; }
        public void Override(T x) { overrideState = true; value = x; }
    }

    [Serializable]
    public class FloatParameter : VolumeParameter<float>
    {
        public FloatParameter() { }
        public FloatParameter(float value, bool overrideState = false) : base(value, overrideState) { }
    }

    [Serializable]
    public class MinFloatParameter : FloatParameter
    {
        public float min;
        public MinFloatParameter() { }
        public MinFloatParameter(float value, float min, bool overrideState = false) : base(value, overrideState) { this.min = min; }
        public override float value { get => m_Value; set => m_Value = Mathf.Max(value, min); }
    }

    [Serializable]
    public class ClampedFloatParameter : FloatParameter
    {
        public float min, max;
        public ClampedFloatParameter() { }
        public ClampedFloatParameter(float value, float min, float max, bool overrideState = false) : base(value, overrideState) { this.min = min; this.max = max; }
        public override float value { get => m_Value; set => m_Value = Mathf.Clamp(value, min, max); }
    }
}

namespace UnityEngine.Rendering.Universal
{
    public sealed class ColorAdjustments : VolumeComponent
    {
        public ClampedFloatParameter saturation = new ClampedFloatParameter(0f, -100f, 100f);
    }

    public sealed class Bloom : VolumeComponent
    {
        public MinFloatParameter intensity = new MinFloatParameter(0f, 0f);
    }
}
