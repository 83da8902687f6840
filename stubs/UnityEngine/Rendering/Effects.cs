// Stand-in for Unity's Visual Effect Graph (UnityEngine.VFX) and video player (UnityEngine.Video). They hold settings; nothing plays. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine.VFX
{
    /// <summary>
    /// Only named values are kept here; Unity's VisualEffect also has Play, Stop and SendEvent,
    /// none of which exist in this stub.
    /// </summary>
    public class VisualEffect : Behaviour
    {
        private readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

        private T Get<T>(string name) => m_Values.TryGetValue(name, out var v) && v is T t ? t : default;

        public void SetBool(string name, bool b) => m_Values[name] = b;
        public void SetInt(string name, int i) => m_Values[name] = i;
        public void SetFloat(string name, float f) => m_Values[name] = f;
        public void SetVector2(string name, Vector2 v) => m_Values[name] = v;
        public void SetVector3(string name, Vector3 v) => m_Values[name] = v;
        public void SetVector4(string name, Vector4 v) => m_Values[name] = v;
        public bool GetBool(string name) => Get<bool>(name);
        public Vector2 GetVector2(string name) => Get<Vector2>(name);
        public Vector3 GetVector3(string name) => Get<Vector3>(name);
        public Vector4 GetVector4(string name) => Get<Vector4>(name);
    }

    public static class VFXManager
    {
        public static float fixedTimeStep { get; set; } = 1f / 60f;
        public static float maxDeltaTime { get; set; } = 0.05f;
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
    }

    /// <summary>
    /// Only the clip field exists here, so nothing plays; Unity's VideoPlayer also has Play, Pause
    /// and Stop.
    /// </summary>
    public class VideoPlayer : Behaviour
    {
        public VideoClip clip;
    }
}
