// Stand-in for the Unity engine's runtime services and plain components: Time, Input, PlayerPrefs (kept
// in memory), Debug, Application, Physics.OverlapSphere, rigidbodies (they keep what is set and add forces
// to velocity; nothing is simulated), colliders, collisions, renderers, audio, assets and attributes.
// Not Unity's code: a plain replacement written for this project, holding only what the game calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float time;
        public static int frameCount;
    }

    public static class Input
    {
        /// <summary>Stand-in only: set by the host. Whether the left mouse button is held.</summary>
        public static bool mouseHeld;
        public static Vector3 mousePosition;
        public static int touchCount;
        static bool s_held, s_wasHeld;

        /// <summary>
        /// Only the left button (0) is tracked here; Unity also reports the right and middle
        /// buttons, which always read false in this stub.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && s_held;
        public static bool GetMouseButtonDown(int button) => button == 0 && s_held && !s_wasHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && !s_held && s_wasHeld;

        internal static void BeginFrame() { s_held = mouseHeld; }
        internal static void EndFrame() { s_wasHeld = s_held; }
        internal static void Reset() { mouseHeld = s_held = s_wasHeld = false; mousePosition = Vector3.zero; touchCount = 0; }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => s_values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) { s_values[key] = value; }
        public static void DeleteAll() { s_values.Clear(); }
        /// <summary>
        /// Keeps nothing beyond memory; Unity's Save writes prefs to disk.
        /// </summary>
        public static void Save() { }
    }

    public static class Debug
    {
        /// <summary>Stand-in only: where log lines go (nowhere unless the host sets it).</summary>
        public static System.IO.TextWriter output = System.IO.TextWriter.Null;
        public static void Log(object message) => output.WriteLine(message);
        /// <summary>
        /// Writes the same plain line as Log; Unity tags it as a warning.
        /// </summary>
        public static void LogWarning(object message) => output.WriteLine(message);
        public static void LogFormat(string format, params object[] args) => output.WriteLine(format, args);
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>Set by the host part.</summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    public static class Physics
    {
        /// <summary>
        /// Tests only each object's position against the radius, ignoring collider shape, size and
        /// layers, which Unity's overlap test uses.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            EngineHost.SceneObjects().Where(g => g.activeInHierarchy && Vector3.Distance(g.transform.position, position) <= radius)
                .SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).ToArray();
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic;
        public float mass = 1;
        /// <summary>
        /// Changes velocity at once by force / mass; Unity's default force mode adds force times
        /// the physics step over mass at the next step.
        /// </summary>
        public void AddForce(Vector3 force) { velocity += force / mass; }
        public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier)
        {
            Vector3 away = transform.position - position;
            // Unity uses upwardsModifier to shift the explosion's apparent position down, not to
            // add straight upward velocity as this does.
            float falloff = 1 - away.magnitude / radius;
            if (falloff > 0) velocity += (away.normalized * force + Vector3.up * upwardsModifier) * falloff / mass;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity, centerOfMass;
        public float angularVelocity, gravityScale = 1, angularDrag = 0.05f, mass = 1;
        public bool isKinematic;
        public void AddForce(Vector2 force) { velocity += force / mass; }
        public void AddTorque(float torque) { angularVelocity += torque / mass; }
    }

    public class PhysicMaterial : Object { }

    public class Collider : Behaviour
    {
        public PhysicMaterial material;
    }
    public class BoxCollider : Collider { }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        /// <summary>
        /// Bounds have zero size, so a CircleCollider2D reports no radius, unlike Unity.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position + (Vector3)offset, Vector3.zero);
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public override Bounds bounds => new Bounds(transform.position + (Vector3)offset, Vector3.Scale(size, transform.lossyScale));
    }
    public class CircleCollider2D : Collider2D { }

    /// <summary>What the host hands to OnCollisionEnter for a 3D contact.</summary>
    public class Collision
    {
        public Collision(GameObject other, Vector3 relativeVelocity = default) { gameObject = other; this.relativeVelocity = relativeVelocity; }
        public GameObject gameObject { get; }
        public Vector3 relativeVelocity { get; }
        public Transform transform => gameObject.transform;
    }

    /// <summary>What the host hands to OnCollisionEnter2D for a 2D contact.</summary>
    public class Collision2D
    {
        public Collision2D(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();
        public Color color = Color.white;
        public Material() { }
        public Material(Material source) { color = source.color; m_floats = new Dictionary<string, float>(source.m_floats); }
        public void SetFloat(string name, float value) { m_floats[name] = value; }
        public float GetFloat(string name) => m_floats.TryGetValue(name, out float v) ? v : 0;
    }

    public class Renderer : Behaviour
    {
        Material m_material;
        public Material material { get => m_material ?? (m_material = new Material()); set => m_material = value; }
    }
    public class MeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public int particleCount;
        public bool isPlaying;
        public void Clear() { particleCount = 0; }
        public void Play() { isPlaying = true; }
        public void Emit(int count) { particleCount += count; }
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
    }

    public class AudioClip : Object
    {
        public float length = 1;
    }

    /// <summary>Plays nothing aloud: it keeps the clip, loop, pitch and volume, and records every play.</summary>
    public class AudioSource : Behaviour
    {
        float m_startTime;
        bool m_playing;
        public AudioClip clip;
        public bool loop;
        public float pitch = 1, volume = 1;
        /// <summary>Stand-in only: every clip played, with its volume and pitch, in order.</summary>
        public readonly List<(AudioClip clip, float volume, float pitch)> played = new List<(AudioClip, float, float)>();

        public bool isPlaying => m_playing && clip != null && (loop || Time.time - m_startTime < clip.length);
        public void Play() { m_playing = true; m_startTime = Time.time; played.Add((clip, volume, pitch)); }
        public void Stop() { m_playing = false; }
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1) { played.Add((oneShot, volume * volumeScale, pitch)); }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class Texture2D : Object
    {
        readonly Color[] m_pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; m_pixels = new Color[width * height]; }
        public int width { get; }
        public int height { get; }
        /// <summary>
        /// Out-of-range coordinates throw here; Unity clamps or repeats them by the texture's wrap
        /// mode.
        /// </summary>
        public Color GetPixel(int x, int y) => m_pixels[y * width + x];
        public void SetPixel(int x, int y, Color color) { m_pixels[y * width + x] = color; }
    }

    public class Sprite : Object { }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class Canvas : Behaviour { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type type, Type type2 = null, Type type3 = null) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
}
