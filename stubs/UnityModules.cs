// Stand-in for Unity's time, input, settings, scenes, plain physics, rendering, audio, UI and attributes: the members the game calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime, unscaledDeltaTime, time;
        public static float timeScale = 1f;
    }

    public enum KeyCode { F12 }

    /// <summary>Keys, axes and the device's tilt as the host sets them; a key press lasts one frame.</summary>
    public static class Input
    {
        public static Vector3 acceleration;
        internal static HashSet<string> keys = new HashSet<string>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>
        /// GetKeyUp is true whenever the name is in keys, so it reports in the same frame as the
        /// press, unlike Unity, where GetKeyUp is true only in the frame the key is released.
        /// </summary>
        public static bool GetKeyUp(string name) { return keys.Contains(name); }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key.ToString().ToLowerInvariant()); }
        public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }
    }

    /// <summary>Saved settings; a missing key reads 0, 0 or "".</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) { return values.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static float GetFloat(string key) { return values.TryGetValue(key, out object v) && v is float f ? f : 0f; }
        public static string GetString(string key) { return values.TryGetValue(key, out object v) && v is string s ? s : ""; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
    }

    public static class Application
    {
        public static int loadedLevel { get { return Host.loadedLevel; } }
        public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(index); }
    }

    public static class Resources
    {
        /// <summary>The prefab registered under this name, or null.</summary>
        public static Object Load(string path) { return Host.HasPrefab(path) ? new Object { name = path } : null; }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
        /// <summary>
        /// Reports the OS architecture, unlike Unity, which gives the device's model name.
        /// </summary>
        public static string deviceModel { get { return System.Runtime.InteropServices.RuntimeInformation.OSArchitecture.ToString(); } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
        public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
    }

    public enum ForceMode { Force, Impulse }

    /// <summary>Plain physics: forces change velocity (per unit mass), velocity moves the body each fixed step; no gravity or collision solving.</summary>
    public class Rigidbody : Component
    {
        public float mass = 1f;
        public Vector3 velocity, angularVelocity;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            velocity += force / mass * (mode == ForceMode.Impulse ? 1f : Time.deltaTime);
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            angularVelocity += torque / mass * (mode == ForceMode.Impulse ? 1f : Time.deltaTime);
        }

        internal void Integrate(float dt)
        {
            transform.position += velocity * dt;
            float turn = angularVelocity.magnitude * dt * 57.29578f;
            if (turn > 0) transform.rotation = Quaternion.AngleAxis(turn, angularVelocity) * transform.rotation;
        }
    }

    public class Collider : Component { }

    public class Collision { }

    public class Material
    {
        public Color color;
        Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0f; }
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public static class Gizmos
    {
        public static Color color;
        /// <summary>
        /// Draws nothing, unlike Unity, which draws the line as a gizmo.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public static class RenderSettings { public static bool fog = true; }

    public static class QualitySettings
    {
        /// <summary>
        /// Does nothing, unlike Unity, which switches the active quality level.
        /// </summary>
        public static void SetQualityLevel(int index) { }
    }

    public class Texture2D
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        /// <summary>
        /// Rect and pivot are ignored and the name is fixed, unlike Unity, which cuts the sprite
        /// from that rect of the texture.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, name = "Sprite" }; }
    }

    public class Animator : Behaviour
    {
        public string state;
        public void Play(string stateName) { state = stateName; }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying = true;
        public void Stop() { isPlaying = false; }
    }

    public class PropertyAttribute : Attribute { public int order; }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : PropertyAttribute { public SpaceAttribute(float height) { } }
    public class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    public class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    public class SerializeField : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is built at the end of this frame, after everything not kept is gone.</summary>
        public static void LoadScene(int buildIndex) { Host.loadRequest = buildIndex; }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = ""; }

    public class Image : Behaviour { public Sprite sprite; }

    public class Slider : Behaviour
    {
        public class SliderEvent
        {
            List<Action<float>> listeners = new List<Action<float>>();
            public void AddListener(Action<float> call) { listeners.Add(call); }
            internal void Invoke(float v) { foreach (Action<float> a in listeners.ToArray()) a(v); }
        }

        float current;
        public SliderEvent onValueChanged = new SliderEvent();

        public float value
        {
            get { return current; }
            // The value is not clamped, unlike Unity's Slider, which keeps it between minValue and
            // maxValue.
            set { if (value == current) return; current = value; onValueChanged.Invoke(value); }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}
