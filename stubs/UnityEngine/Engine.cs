// A plain stand-in for the Unity engine: time, input, camera, animator, audio, rendering parts,
// logging, gizmos, scenes and attributes, doing what the game's scripts rely on and no more.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Static, so it survives scene loads, as in Unity.</summary>
        public static float timeScale = 1f;

        /// <summary>
        /// A fixed 0.02 s scaled by timeScale, unlike Unity, where deltaTime is the measured time
        /// of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f * timeScale;
    }

    public enum KeyCode
    {
        Escape,
    }

    public static class Input
    {
        internal static readonly HashSet<string> keys = new HashSet<string>();
        internal static bool mouseDown;
        static float horizontal, vertical;

        public static Vector3 mousePosition { get; internal set; }

        public static bool anyKeyDown => keys.Count > 0 || mouseDown;

        public static bool GetKeyDown(string name) => keys.Contains(name.ToLowerInvariant());

        public static bool GetKeyDown(KeyCode key) => GetKeyDown(key.ToString());

        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;

        public static float GetAxis(string axisName) => axisName == "Horizontal" ? horizontal : axisName == "Vertical" ? vertical : 0;

        internal static void SetAxes(float h, float v)
        {
            horizontal = h;
            vertical = v;
        }

        internal static void Clear()
        {
            keys.Clear();
            mouseDown = false;
        }
    }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5;

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main => Host.Live<Camera>().Find(c => c.enabled && c.gameObject.tag == "MainCamera");

        /// <summary>For an orthographic camera over a 1920×1080 screen.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // Assumes a fixed 1920×1080 screen and ignores camera rotation, unlike Unity, which
            // uses the actual screen size and the camera's full transform.
            float unit = orthographicSize / 540f;
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x - 960) * unit, p.y + (position.y - 540) * unit, p.z + position.z);
        }
    }

    /// <summary>
    /// Stores parameters. The host gives each animator its clips' events: a set trigger calls the
    /// event's method once, the clip's seconds later; a bool held true calls it every clip's seconds.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, (string method, float seconds)> events = new Dictionary<string, (string, float)>();
        Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        Dictionary<string, float> clocks = new Dictionary<string, float>();
        HashSet<string> playing = new HashSet<string>();

        /// <summary>The host's part: a clip event on the parameter's animation.</summary>
        public void AddEvent(string parameter, string method, float seconds) => events[parameter] = (method, seconds);

        public void SetBool(string name, bool value) => parameters[name] = value;

        public void SetTrigger(string name)
        {
            parameters[name] = true;
            if (events.ContainsKey(name) && playing.Add(name)) clocks[name] = 0;
        }

        public void ResetTrigger(string name) => parameters[name] = false;

        internal override void Cloned()
        {
            base.Cloned();
            parameters = new Dictionary<string, bool>();
            clocks = new Dictionary<string, float>();
            playing = new HashSet<string>();
        }

        internal void Tick()
        {
            foreach (var e in events)
            {
                bool triggered = playing.Contains(e.Key);
                if (!triggered && !(parameters.TryGetValue(e.Key, out bool held) && held))
                {
                    clocks.Remove(e.Key);
                    continue;
                }
                float clock = (clocks.TryGetValue(e.Key, out float c) ? c : 0) + Time.deltaTime;
                if (clock >= e.Value.seconds)
                {
                    clock -= e.Value.seconds;
                    if (triggered)
                    {
                        playing.Remove(e.Key);
                        parameters[e.Key] = false;
                    }
                    Host.Send(gameObject, e.Value.method);
                }
                clocks[e.Key] = clock;
            }
        }
    }

    public class SpriteRenderer : Behaviour { }

    public class Sprite : Object { }

    public class Canvas : Behaviour { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>Prints the clip's name.</summary>
        public void PlayOneShot(AudioClip clip) => Host.Output("sound: " + clip.name);
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Output("log: " + message);

        public static void LogError(object message)
        {
            Host.Errors.Add(message.ToString());
            Host.Output("error: " + message);
        }
    }

    public static class Application
    {
        /// <summary>Sets a flag the host reads.</summary>
        public static void Quit() => Host.QuitRequested = true;
    }

    /// <summary>Records what is drawn for the host to print.</summary>
    public static class Gizmos
    {
        public static Color color = Color.white;

        public static void DrawRay(Vector3 from, Vector3 direction) => Host.Drawn.Add($"ray {color} from {from} by {direction}");

        public static void DrawCube(Vector3 center, Vector3 size) => Host.Drawn.Add($"cube {color} at {center} size {size}");
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored in this stub, unlike Unity, which adds the required component when
        /// the component carrying this attribute is added.
        /// </summary>
        public RequireComponent(Type requiredComponent) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>A load takes effect at the end of the frame.</summary>
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Host.RequestLoad(sceneBuildIndex);

        public static void LoadScene(string sceneName) => Host.RequestLoad(Host.SceneIndex(sceneName));

        public static Scene GetActiveScene() => new Scene { name = Host.SceneName(Host.activeScene) };
    }
}

namespace UnityEngine.Tilemaps
{
    public class Tilemap : Behaviour { }
}

namespace UnityEditor
{
    public static class Handles
    {
        public static void Label(UnityEngine.Vector3 position, string text) => UnityEngine.Host.Drawn.Add($"label at {position}: {text}");
    }
}
