// A plain stand-in for the Unity engine, which cannot be had here: only the members that the
// scripts in src/ and the start in example/ call, and the player loop that the start drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original)
        {
            var clone = new GameObject(original.name + "(Clone)");
            clone.transform.position = original.transform.position;
            return clone;
        }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return PlayerLoop.scene.SelectMany(o => o.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; }

        /// <summary>Puts a new object into the loaded scene.</summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            PlayerLoop.scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this, name = name };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => PlayerLoop.scene.Find(o => o.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position { get; set; }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => PlayerLoop.Run(routine);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float this[int axis] => axis == 0 ? x : axis == 1 ? y : z;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    /// <summary>An orthographic camera: 100 screen pixels to a world unit from its position.</summary>
    public class Camera : Behaviour
    {
        public Ray ScreenPointToRay(Vector3 pos)
        {
            var at = transform.position;
            return new Ray(new Vector3(at.x + pos.x / 100, at.y + pos.y / 100, at.z), new Vector3(0, 0, 1));
        }
    }

    /// <summary>A box of the given size around its object's position.</summary>
    public class Collider : Component
    {
        public Vector3 size;
    }

    public static class Physics
    {
        /// <summary>Finds the nearest collider whose box the ray passes through.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = default;
            float nearest = float.PositiveInfinity;
            foreach (var collider in Object.FindObjectsOfType<Collider>())
            {
                // The ray's distances where it enters and leaves the box, narrowed axis by axis.
                float enter = 0, leave = float.PositiveInfinity;
                for (int axis = 0; axis < 3; axis++)
                {
                    float from = ray.origin[axis] - collider.transform.position[axis], step = ray.direction[axis], half = collider.size[axis] / 2;
                    if (step != 0)
                    {
                        enter = Math.Max(enter, Math.Min((-half - from) / step, (half - from) / step));
                        leave = Math.Min(leave, Math.Max((-half - from) / step, (half - from) / step));
                    }
                    else if (Math.Abs(from) > half)
                    {
                        leave = -1;
                    }
                }
                if (enter <= leave && enter < nearest)
                {
                    nearest = enter;
                    hit.collider = collider;
                }
            }
            return hit.collider != null;
        }
    }

    public static class Input
    {
        internal static bool down;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButtonDown(int button) => button == 0 && down;
    }

    public static class Debug
    {
        /// <summary>The engine's log, on standard error.</summary>
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AudioClip : Object
    {
    }

    /// <summary>The speaker writes each clip it plays to standard output.</summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("♪ " + clip.name);
    }

    /// <summary>The engine's player loop, which the start drives a frame at a time.</summary>
    public static class PlayerLoop
    {
        internal static List<GameObject> scene = new List<GameObject>();
        static List<(IEnumerator routine, float until)> coroutines = new List<(IEnumerator, float)>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static int frames;

        static float time => frames / 60f;

        /// <summary>Empties the scene: its objects, their coroutines.</summary>
        internal static void Clear()
        {
            scene = new List<GameObject>();
            coroutines = new List<(IEnumerator, float)>();
            started.Clear();
        }

        /// <summary>
        /// One frame, 1/60 s on: Start on each script not yet started, Update on every script, then
        /// each coroutine whose wait has run out. A click at a screen point is down for this frame
        /// alone.
        /// </summary>
        public static void Frame(Vector3? click = null)
        {
            frames++;
            Input.down = click != null;
            Input.mousePosition = click ?? Input.mousePosition;
            var scripts = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (var script in scripts.Where(started.Add).ToArray())
            {
                Call(script, "Start");
            }
            foreach (var script in scripts)
            {
                Call(script, "Update");
            }
            var due = coroutines.FindAll(c => c.until <= time);
            coroutines.RemoveAll(c => c.until <= time);
            due.ForEach(c => Run(c.routine));
            Input.down = false;
        }

        /// <summary>Runs a coroutine to its next wait; the scripts wait on WaitForSeconds alone.</summary>
        internal static void Run(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                coroutines.Add((routine, time + ((WaitForSeconds)routine.Current).seconds));
            }
        }

        static void Call(MonoBehaviour script, string method)
        {
            var found = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            found?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The build settings: what lays out each scene, by name. The start fills them.</summary>
        public static readonly Dictionary<string, Action> buildSettings = new Dictionary<string, Action>();

        /// <summary>Empties the scene and lays out the one registered under the name.</summary>
        public static void LoadScene(string sceneName)
        {
            if (!buildSettings.TryGetValue(sceneName, out var layOut))
            {
                throw new ArgumentException("Scene '" + sceneName + "' is not in the build settings.");
            }
            PlayerLoop.Clear();
            layOut();
        }
    }
}
