// Stand-in for the Unity engine's services and built-in components (UnityEngine): time, input,
// screen, levels, PlayerPrefs, logging, raycasts against sphere colliders, WWW, and the components
// whose values the scripts and the host set (bodies, wheels, lights, audio, text, camera).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    /// <summary>A frame lasts 1/60 s of unscaled time.</summary>
    public static class Time
    {
        public static float timeScale = 1;
        public static float unscaledDeltaTime => 1f / 60f;
        public static float deltaTime => unscaledDeltaTime * timeScale;
        public static float time { get; internal set; }
    }

    public enum KeyCode
    {
        Escape = 27,
        Space = 32
    }

    public static class Input
    {
        internal static HashSet<KeyCode> next = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();

        /// <summary>Set by the host: the device's tilt.</summary>
        public static Vector3 acceleration { get; set; }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    /// <summary>Set by the host.</summary>
    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }

        /// <summary>The level loads at the start of the next frame; objects not kept by
        /// DontDestroyOnLoad are destroyed.</summary>
        public static void LoadLevel(string name) => Player.pendingLevel = name;

        public static AsyncOperation LoadLevelAsync(string name)
        {
            LoadLevel(name);
            return Player.pendingLoad = new AsyncOperation();
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
            Player.OpenedUrl = url;
        }

        public static void Quit()
        {
            Debug.Log("Quit");
            Player.QuitAsked = true;
        }
    }

    /// <summary>Kept in memory; Save writes them to Player.PrefsFile, which the next start reads.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> prefs;

        private static Dictionary<string, int> Prefs => prefs ??= File.Exists(Player.PrefsFile)
            ? File.ReadAllLines(Player.PrefsFile).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => Prefs.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => Prefs[key] = value;

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(Player.PrefsFile)));
            File.WriteAllLines(Player.PrefsFile, Prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    /// <summary>Draws nothing.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public class HideInInspector : Attribute
    {
    }

    public class Collider : Component
    {
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
    }

    /// <summary>Holds values: the scripts set torques and steering, the host sets rpm.</summary>
    public class WheelCollider : Collider
    {
        public float radius;
        public float rpm;
        public float motorTorque;
        public float brakeTorque;
        public float steerAngle;
    }

    /// <summary>Holds values: the host sets velocity where physics would.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 centerOfMass;
        public bool isKinematic;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public Vector3 normal;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    /// <summary>Built by the host and sent as OnCollisionEnter.</summary>
    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts;
    }

    public static class Physics
    {
        /// <summary>The nearest hit on the active scene's sphere colliders, within maxDistance.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            var d = direction.normalized;
            foreach (var sphere in Player.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<SphereCollider>()))
            {
                var center = sphere.transform.position + sphere.center;
                var toOrigin = origin - center;
                float b = Vector3.Dot(toOrigin, d);
                float disc = b * b - Vector3.Dot(toOrigin, toOrigin) + sphere.radius * sphere.radius;
                float distance = -b - MathF.Sqrt(disc);
                if (disc < 0 || distance < 0 || distance > maxDistance)
                    continue;
                maxDistance = distance;
                found = true;
                var point = origin + d * distance;
                hitInfo = new RaycastHit { collider = sphere, point = point, normal = (point - center).normalized };
            }
            return found;
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main => Player.objects.Where(g => g.activeInHierarchy && g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    /// <summary>Holds the image's bytes; nothing is drawn.</summary>
    public class Texture : Object
    {
        internal readonly byte[] data;

        public Texture(byte[] data)
        {
            this.data = data;
        }
    }

    /// <summary>Fetches at once: file:// reads the file, http:// GETs it. On failure error is set and
    /// the text is empty. Yielding it waits one frame.</summary>
    public class WWW : IDisposable
    {
        private static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly string _url;

        public WWW(string url)
        {
            _url = url;
            try
            {
                bytes = url.StartsWith("file://") ? File.ReadAllBytes(url.Substring(7)) : Http.GetByteArrayAsync(url).Result;
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
                bytes = new byte[0];
            }
        }

        public byte[] bytes { get; }
        public string error { get; }
        public string text => Encoding.UTF8.GetString(bytes);
        public Texture texture => new Texture(bytes) { name = Path.GetFileName(_url) };

        public void Dispose()
        {
        }
    }
}
