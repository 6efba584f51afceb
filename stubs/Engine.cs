// Plain stand-in for the Unity engine (not the engine): time, input, GUI, camera, physics,
// rendering, sound and application services, written from what src/ calls. Nothing is drawn or
// heard: GUI calls are recorded for the host's list, and sounds are printed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        /// <summary>
        /// Fixed at 0.02 s of game time per frame, scaled by timeScale, unlike the engine's, which
        /// measures the real length of each frame.
        /// </summary>
        public static float deltaTime => 0.02f * timeScale;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 960 by 600 screen, whatever the display.
        /// </summary>
        public static int width => 960;
        public static int height => 600;
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static bool mouseDown, mouseUp;

        // Origin bottom-left, as the engine's.
        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
        /// <summary>
        /// Only the left button (0) is modelled here; other buttons never report.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
    }

    public class GUIStyle
    {
        public string name;
    }

    public class GUISkin : Object
    {
        public GUIStyle[] customStyles;
    }

    // Controls return true when the mouse button is released inside them in this frame.
    public static class GUI
    {
        public static Color color = Color.white;
        public static GUISkin skin;

        public static void Label(Rect position, string text) => Host.Draw("Label", text, position, false);
        public static bool Button(Rect position, string text) => Host.Draw("Button", text, position, true);
        public static bool Button(Rect position, string text, GUIStyle style) => Host.Draw("Button", text == "" ? style.name : text, position, true);
        public static bool Button(Rect position, Texture image, GUIStyle style) => Host.Draw("Button", image ? image.name : style.name, position, true);
        public static bool Toggle(Rect position, bool value, string text) => Host.Draw("Toggle", text + (value ? " [x]" : " [ ]"), position, true) != value;
        public static void DrawTexture(Rect position, Texture image) => Host.Draw("Texture", image ? image.name : "", position, false);
    }

    public class GUIText : Behaviour
    {
        public string text = "";
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;

        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c);
        public static Camera mainCamera => main;

        // Perspective, looking along its +Z with a 60 degree vertical field of view.
        static float Scale => (float)Math.Tan(Math.PI / 6) / (Screen.height / 2f);

        /// <summary>
        /// The field of view is fixed in this stub, where the engine's camera takes it from its
        /// fieldOfView setting.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position,
            transform.TransformDirection((position.x - Screen.width / 2f) * Scale, (position.y - Screen.height / 2f) * Scale, 1));

        internal Vector3 WorldToScreenPoint(Vector3 point)
        {
            Vector3 d = transform.rotation.Inverse() * (point - transform.position);
            return new Vector3(d.x / d.z / Scale + Screen.width / 2f, d.y / d.z / Scale + Screen.height / 2f, d.z);
        }
    }

    public struct RaycastHit
    {
        public float distance;
        public Vector3 point, normal;
        public Collider collider;
        public Vector2 textureCoord;
    }

    // An axis-aligned box of size around its object's position plus the centre offset.
    public class Collider : Component
    {
        public Vector3 center, size = new Vector3(1, 1, 1);

        /// <summary>
        /// The box keeps its size and axes whatever the object's scale or rotation, unlike Unity's
        /// BoxCollider, which turns and scales with its transform.
        /// </summary>
        internal Vector3 Min => transform.TransformPoint(center) - size / 2;
        internal Vector3 Max => transform.TransformPoint(center) + size / 2;

        internal bool Overlaps(Collider other)
        {
            Vector3 min = Min, max = Max, otherMin = other.Min, otherMax = other.Max;
            return Enumerable.Range(0, 3).All(i => min[i] < otherMax[i] && otherMin[i] < max[i]);
        }

        internal bool Hit(Vector3 origin, Vector3 direction, out RaycastHit hit)
        {
            hit = default;
            Vector3 min = Min, max = Max;
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            int axis = 0;
            for (int i = 0; i < 3; i++)
            {
                if (direction[i] == 0)
                {
                    if (origin[i] < min[i] || origin[i] > max[i]) return false;
                    continue;
                }
                float t1 = (min[i] - origin[i]) / direction[i], t2 = (max[i] - origin[i]) / direction[i];
                if (Math.Min(t1, t2) > enter)
                {
                    enter = Math.Min(t1, t2);
                    axis = i;
                }
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            if (enter > exit || enter < 0) return false;
            Vector3 p = origin + direction * enter;
            int u = axis == 0 ? 2 : 0, v = axis == 1 ? 2 : 1;
            float[] normal = new float[3];
            normal[axis] = direction[axis] > 0 ? -1 : 1;
            hit = new RaycastHit
            {
                distance = enter,
                point = p,
                normal = new Vector3(normal[0], normal[1], normal[2]),
                collider = this,
                textureCoord = new Vector2((p[u] - min[u]) / (max[u] - min[u]), (p[v] - min[v]) / (max[v] - min[v])),
            };
            return true;
        }
    }

    public static class Physics
    {
        // The nearest box of an active object whose layer is in the mask.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = default;
            bool found = false;
            direction = direction.normalized;
            foreach (Collider c in Host.Active<Collider>())
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Hit(origin, direction, out RaycastHit hit)
                    && hit.distance <= distance && (!found || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    found = true;
                }
            return found;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) => Raycast(ray.origin, ray.direction, out hitInfo, distance, -1);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        internal Vector3 torque;
        [NonSerialized] internal HashSet<Collider> touching = new HashSet<Collider>();

        /// <summary>
        /// The force goes straight into velocity, ignoring mass, timestep and the point of
        /// application; Unity's version also spins the body about that point.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position) => velocity += force;
        /// <summary>
        /// Torque is only summed here; nothing turns the body.
        /// </summary>
        public void AddRelativeTorque(float x, float y, float z) => torque += new Vector3(x, y, z);
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    // Joint motion is not simulated: the spring is kept as set.
    public class HingeJoint : Component
    {
        public JointSpring spring;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        internal readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        void Check(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > width || y + blockHeight > height)
                throw new ArgumentException("Texture rectangle is out of bounds");
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight, int miplevel)
        {
            Check(x, y, blockWidth, blockHeight);
            var block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                Array.Copy(pixels, (y + j) * width + x, block, j * blockWidth, blockWidth);
            return block;
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors, int miplevel)
        {
            Check(x, y, blockWidth, blockHeight);
            for (int j = 0; j < blockHeight; j++)
                Array.Copy(colors, j * blockWidth, pixels, (y + j) * width + x, blockWidth);
        }

        /// <summary>
        /// Pixels are written straight into the array, so Apply, which in Unity uploads them to the
        /// graphics card, has nothing to do.
        /// </summary>
        public void Apply()
        {
        }
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
        public Color startColor = Color.white;
    }

    public class AudioClip : Object
    {
    }

    // Playing prints the clip and the object, so a run shows what a player would hear.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f, volume = 1f;

        public void Play() => PlayOneShot(clip);

        public void PlayOneShot(AudioClip clip) => Console.WriteLine($"sound: {(clip ? clip.name : "none")} ({name})");
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        /// <summary>
        /// Draws nothing, where Unity shows the line in the editor's Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }
    }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static void LoadLevel(int index) => Host.level = index;
        public static void Quit() => Host.Quit = true;
        /// <summary>
        /// Prints the address instead of opening a browser.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("open url: " + url);
    }

    public static class Handheld
    {
        static AndroidActivityIndicatorStyle style;
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle indicatorStyle) => style = indicatorStyle;
        public static void StartActivityIndicator() => Console.WriteLine("activity indicator: " + style);
    }

    public static class Resources
    {
        // The project holds no resources, so nothing is found.
        public static Object Load(string path, Type systemTypeInstance) => null;
    }

    // Saved to a file in the working directory and read back at first use.
    public static class PlayerPrefs
    {
        const string File = "PlayerPrefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values => values ??= System.IO.File.Exists(File)
            ? System.IO.File.ReadAllLines(File).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static string GetString(string key) => Values.TryGetValue(key, out string v) ? v : "";
        public static void SetString(string key, string value) => Values[key] = value;
        public static void Save() => System.IO.File.WriteAllLines(File, Values.Select(p => p.Key + "\t" + p.Value));
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForEndOfFrame
    {
    }
}
