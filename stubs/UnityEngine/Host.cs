// A plain stand-in for the Unity engine: the player loop, scenes, and the entry points through
// which the host (the example, or a test) feeds input and reads what the engine printed or drew.
// This class is the host's side and not a Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int activeScene = -1;
        static int? pendingLoad;

        /// <summary>The project's 32 layer names; LayerMask reads them.</summary>
        public static readonly string[] Layers = new string[32];
        /// <summary>What Gizmos and Handles drew.</summary>
        public static readonly List<string> Drawn = new List<string>();
        /// <summary>Exceptions from script callbacks and Debug.LogError lines.</summary>
        public static readonly List<string> Errors = new List<string>();
        public static bool QuitRequested;
        public static Action<string> Output = Console.WriteLine;

        /// <summary>Forgets every object, scene, input and setting, as a fresh start of the program.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray()) Kill(g);
            destroyQueue.Clear();
            coroutines.Clear();
            scenes.Clear();
            Drawn.Clear();
            Errors.Clear();
            Array.Clear(Layers, 0, 32);
            new[] { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" }.CopyTo(Layers, 0);
            Physics2D.Reset();
            Input.Clear();
            Input.SetAxes(0, 0);
            Time.timeScale = 1;
            activeScene = -1;
            pendingLoad = null;
            QuitRequested = false;
        }

        /// <summary>Registers a scene's builder under the next build index.</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        internal static string SceneName(int index) => scenes[index].name;

        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);

        internal static void RequestLoad(int index) => pendingLoad = index;

        /// <summary>Destroys every object of the current scene and builds the scene at index.</summary>
        public static void Load(int index)
        {
            foreach (GameObject g in objects.ToArray())
            {
                if (g.InScene) Kill(g);
            }
            coroutines.Clear();
            Physics2D.Reset(false);
            activeScene = index;
            scenes[index].build();
        }

        /// <summary>A GameObject that lives outside the scenes: no callbacks, survives loads.</summary>
        public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

        /// <summary>True while a scene load or a Start call is waiting for the next frame.</summary>
        public static bool Pending => pendingLoad != null || Live<MonoBehaviour>().Any(b => !b.started && Alive(b));

        public static void PressKey(string key) => Input.keys.Add(key.ToLowerInvariant());

        public static void SetMouse(Vector3 position) => Input.mousePosition = position;

        public static void Click(Vector3 position)
        {
            Input.mousePosition = position;
            Input.mouseDown = true;
        }

        public static void SetAxes(float horizontal, float vertical) => Input.SetAxes(horizontal, vertical);

        /// <summary>Components of type T on the scene's objects: the active ones, or all.</summary>
        public static List<T> Live<T>(bool inactiveToo = false)
        {
            var found = new List<T>();
            foreach (GameObject g in objects)
            {
                if (!g.InScene || !(inactiveToo || g.activeInHierarchy)) continue;
                foreach (Component c in g.components)
                {
                    if (c is T t) found.Add(t);
                }
            }
            return found;
        }

        /// <summary>One frame of the player loop.</summary>
        public static void Frame()
        {
            foreach (MonoBehaviour b in Live<MonoBehaviour>())
            {
                if (!b.started && Alive(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            if (Time.timeScale > 0)
            {
                Each("FixedUpdate");
                Physics2D.Step();
            }
            Each("Update");
            foreach (var c in coroutines.ToArray())
            {
                if (!Alive(c.owner) || !Step(c.routine)) coroutines.Remove(c);
            }
            foreach (Animator a in Live<Animator>()) a.Tick();
            Each("LateUpdate");
            foreach (Object o in destroyQueue.ToArray())
            {
                if (o is GameObject g) Kill(g);
                else if (o is Component c && !c.destroyed)
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
            destroyQueue.Clear();
            if (pendingLoad is int index)
            {
                pendingLoad = null;
                Load(index);
            }
            Input.Clear();
        }

        /// <summary>Calls OnDrawGizmos on every active script, as the editor does each repaint.</summary>
        public static void DrawGizmos()
        {
            Drawn.Clear();
            foreach (MonoBehaviour b in Live<MonoBehaviour>()) Call(b, "OnDrawGizmos");
        }

        /// <summary>Sends a message to every script on an object, as Unity's physics and animation events do.</summary>
        internal static void Send(GameObject target, string method, object argument = null)
        {
            if (target.destroyed || !target.activeInHierarchy) return;
            foreach (Component c in target.components.ToArray())
            {
                if (c is MonoBehaviour b) Call(b, method, argument);
            }
        }

        internal static void Wake(GameObject g)
        {
            if (!g.InScene || !g.activeInHierarchy) return;
            foreach (Component c in g.components.ToArray())
            {
                if (c is MonoBehaviour b && !b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
            }
            foreach (Transform child in g.transform.children.ToArray()) Wake(child.gameObject);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (Step(routine)) coroutines.Add((owner, routine));
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e.GetType().Name + ": " + e.Message);
            Output("exception: " + e.GetType().Name + ": " + e.Message);
        }

        static bool Step(IEnumerator routine)
        {
            try
            {
                return routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                return false;
            }
        }

        static bool Alive(Behaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        static void Each(string method)
        {
            foreach (MonoBehaviour b in Live<MonoBehaviour>())
            {
                if (b.started && Alive(b)) Call(b, method);
            }
        }

        /// <summary>Finds a message method by name on the class or a base class, private ones too.</summary>
        static void Call(MonoBehaviour target, string name, object argument = null)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                }
                methods[(type, name)] = method;
            }
            if (method == null) return;
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        static void Kill(GameObject g)
        {
            if (g.destroyed) return;
            g.transform.parentTransform?.children.Remove(g.transform);
            foreach (Transform child in g.transform.children.ToArray()) Kill(child.gameObject);
            g.destroyed = true;
            foreach (Component c in g.components) c.destroyed = true;
            objects.Remove(g);
        }
    }
}
