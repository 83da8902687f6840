// Stand-in for Unity's engine (UnityEngine): camera, canvas, renderers, materials, audio, animator, 2D physics and other plain engine components and assets. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // Projection maths are orthographic; the screen is Screen.width x Screen.height.
    public sealed class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5;
        public Color backgroundColor = Color.black;

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main => Engine.SceneObjects(false).Where(g => g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c is not null && c.enabledValue);
        public float aspect => (float)Screen.width / Screen.height;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((l.x / (orthographicSize * aspect) + 1) / 2 * Screen.width, (l.y / orthographicSize + 1) / 2 * Screen.height, l.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var l = new Vector3((position.x / Screen.width * 2 - 1) * orthographicSize * aspect, (position.y / Screen.height * 2 - 1) * orthographicSize, position.z);
            return transform.position + transform.rotation * l;
        }
    }

    public sealed class Canvas : Behaviour
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public bool overrideSorting;
        public Camera worldCamera;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true, ignoreParentGroups;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        [NonSerialized] Material instance;
        public int sortingOrder;
        public string sortingLayerName = "Default";

        // Reading material gives this renderer its own copy, as in Unity.
        public Material material
        {
            get => instance ??= sharedMaterial is null ? new Material() : new Material(sharedMaterial);
            set => sharedMaterial = instance = value;
        }
        /// <summary>
        /// Only one material is held here: the getter gives a one-element array and the setter
        /// keeps just the first. Unity keeps one material for each submesh.
        /// </summary>
        public Material[] materials { get => new[] { material }; set => material = value.FirstOrDefault(); }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
        public Vector2 size = Vector2.one;
    }

    public sealed class LineRenderer : Renderer
    {
        Vector3[] positions = { Vector3.zero, Vector3.forward };
        public float startWidth = 1, endWidth = 1;
        /// <summary>
        /// Here startColor and endColor are fields kept apart from colorGradient. In Unity they
        /// read and write the gradient's first and last keys.
        /// </summary>
        public Color startColor = Color.white, endColor = Color.white;
        public Gradient colorGradient = new Gradient();
        public bool useWorldSpace = true, loop;

        public int positionCount { get => positions.Length; set => Array.Resize(ref positions, Math.Max(value, 0)); }
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
        public void SetPositions(Vector3[] values) { for (int i = 0; i < values.Length && i < positions.Length; i++) positions[i] = values[i]; }
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    public struct GradientAlphaKey
    {
        public float alpha, time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    [Serializable]
    public class Gradient
    {
        public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0), new GradientColorKey(Color.white, 1) };
        public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) };

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) { this.colorKeys = colorKeys; this.alphaKeys = alphaKeys; }
        public Color Evaluate(float time)
        {
            var c = Sample(colorKeys.Select(k => (k.time, (Vector4)k.color)), time);
            return new Color(c.x, c.y, c.z, Sample(alphaKeys.Select(k => (k.time, new Vector4(k.alpha, 0, 0, 0))), time).x);
        }
        static Vector4 Sample(IEnumerable<(float t, Vector4 v)> keys, float t)
        {
            var k = keys.OrderBy(x => x.t).ToArray();
            if (k.Length == 0) return Vector4.one;
            if (t <= k[0].t) return k[0].v;
            for (int i = 1; i < k.Length; i++)
                if (t <= k[i].t) return Vector4.Lerp(k[i - 1].v, k[i].v, (t - k[i - 1].t) / Math.Max(k[i].t - k[i - 1].t, 1e-6f));
            return k[k.Length - 1].v;
        }
    }

    public class Material : Object
    {
        Dictionary<string, object> properties = new Dictionary<string, object>();
        internal Material() { }
        public Material(Material source) { name = source.name; properties = new Dictionary<string, object>(source.properties); }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetFloat(string name, float value) => properties[name] = value;
        public float GetFloat(string name) => properties.TryGetValue(name, out var v) && v is float f ? f : 0;
        public void SetColor(string name, Color value) => properties[name] = value;
        public Color GetColor(string name) => properties.TryGetValue(name, out var v) && v is Color c ? c : Color.white;
    }

    public sealed class Sprite : Object { }
    public sealed class Font : Object { }

    public sealed class AudioClip : Object
    {
        public float length;
    }

    // Nothing sounds: a source plays for its clip's length (placeholder clips have none) or until stopped when looping.
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop, mute;
        [NonSerialized] double startedAt = -1;

        public bool isPlaying => startedAt >= 0 && (loop || time < (clip is null ? 0 : clip.length));
        /// <summary>
        /// Time is the wall time on the clock since Play. When looping it keeps growing past the
        /// clip's length and pitch has no effect, whereas Unity's position wraps to the start and
        /// advances at the pitch rate.
        /// </summary>
        public float time => startedAt < 0 ? 0 : (float)(Time.ut - startedAt);
        public void Play() => startedAt = Time.ut;
        public void Stop() => startedAt = -1;
        /// <summary>
        /// Pause discards the position just as Stop does. In Unity a paused source keeps its time
        /// and resumes from it.
        /// </summary>
        public void Pause() => startedAt = -1;
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
    }

    // An event of an animation clip: at that time of the clip, the method of that name is called on the object's behaviours.
    [Serializable]
    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    // Animates nothing; the events of its default state's clip (listed by the view) fire on the scaled clock,
    // counted from the moment its object becomes active, and are dropped when the object goes inactive.
    public sealed class Animator : Behaviour
    {
        public float speed = 1;
        public List<AnimationEvent> events = new List<AnimationEvent>();
        [NonSerialized] internal string trigger, state;
        public void SetTrigger(string name) => trigger = name;
        public void Play(string stateName) => state = stateName;
    }

    public sealed class ParticleSystem : Component
    {
        [NonSerialized] bool playing;
        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point, normal;
        public float distance;
        public Transform transform => collider is null ? null : collider.transform;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider is not null;
    }

    // Raycasts against the enabled BoxCollider2Ds of active objects, as axis-aligned boxes.
    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity)
        {
            var hit = default(RaycastHit2D);
            var d = direction.normalized;
            float best = distance;
            foreach (var box in Object.FindObjectsOfType<BoxCollider2D>())
            {
                if (!box.enabledValue) continue;
                var s = box.transform.lossyScale;
                Vector2 c = box.transform.TransformPoint(box.offset), h = new Vector2(Math.Abs(box.size.x * s.x), Math.Abs(box.size.y * s.y)) / 2;
                float near = 0, far = best;
                Vector2 normal = -d;
                for (int axis = 0; axis < 2 && near <= far; axis++)
                {
                    float o = axis == 0 ? origin.x : origin.y, dir = axis == 0 ? d.x : d.y, lo = (axis == 0 ? c.x - h.x : c.y - h.y), hi = (axis == 0 ? c.x + h.x : c.y + h.y);
                    if (Math.Abs(dir) < 1e-9f) { if (o < lo || o > hi) far = -1; continue; }
                    float t1 = (lo - o) / dir, t2 = (hi - o) / dir;
                    if (Math.Min(t1, t2) > near) { near = Math.Min(t1, t2); normal = axis == 0 ? new Vector2(-Math.Sign(dir), 0) : new Vector2(0, -Math.Sign(dir)); }
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near > far || hit.collider is not null && near >= best) continue;
                best = near;
                hit = new RaycastHit2D { collider = box, point = origin + d * near, normal = normal, distance = near };
            }
            return hit;
        }
    }
}
