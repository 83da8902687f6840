// Stand-in for Unity's render pipeline (UnityEngine.Rendering, .Universal): volumes, post-processing settings, 2D lights. They hold settings; nothing is drawn. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public class VolumeParameter<T>
    {
        protected T m_Value;

        public VolumeParameter(T value) { m_Value = value; }

        public virtual T value { get => m_Value; set => m_Value = value; }
    }

    public class FloatParameter : VolumeParameter<float>
    {
        public FloatParameter(float value) : base(value) { }
    }

    public class MinFloatParameter : FloatParameter
    {
        public float min;

        public MinFloatParameter(float value, float min) : base(value) { this.min = min; }

        public override float value { get => m_Value; set => m_Value = Mathf.Max(value, min); }
    }

    public class ClampedFloatParameter : FloatParameter
    {
        public float min, max;

        public ClampedFloatParameter(float value, float min, float max) : base(value)
        {
            this.min = min;
            this.max = max;
        }

        public override float value { get => m_Value; set => m_Value = Mathf.Clamp(value, min, max); }
    }

    public class VolumeComponent : ScriptableObject
    {
        public bool active = true;
    }

    // A profile with one override of each component type, made when first asked for.
    public class VolumeProfile : ScriptableObject
    {
        public List<VolumeComponent> components = new List<VolumeComponent>();

        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            // A missing component is added and true is returned; in Unity TryGet gives false and
            // null when the profile has no such component.
            component = (T)components.Find(c => c is T);
            if (component == null) components.Add(component = ScriptableObject.CreateInstance<T>());
            return true;
        }
    }

    public class Volume : Behaviour
    {
        [SerializeField] private VolumeProfile m_Profile;

        /// <summary>
        /// The serialized profile itself is returned; Unity's getter returns a copy of the shared
        /// profile owned by this volume.
        /// </summary>
        public VolumeProfile profile { get => m_Profile ??= ScriptableObject.CreateInstance<VolumeProfile>(); set => m_Profile = value; }
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class Bloom : VolumeComponent
    {
        public MinFloatParameter intensity = new MinFloatParameter(0f, 0f);
    }

    public class ChromaticAberration : VolumeComponent
    {
        public ClampedFloatParameter intensity = new ClampedFloatParameter(0f, 0f, 1f);
    }

    public class LensDistortion : VolumeComponent
    {
        public ClampedFloatParameter intensity = new ClampedFloatParameter(0f, -1f, 1f);
    }

    public class SplitToning : VolumeComponent
    {
        public ClampedFloatParameter balance = new ClampedFloatParameter(0f, -100f, 100f);
    }

    public class Light2D : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
    }
}
