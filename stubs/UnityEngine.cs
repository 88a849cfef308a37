// Stand-in for the Unity engine: only what the game's scripts and the example host call. Objects,
// scripts, messages, coroutines, scenes and PlayerPrefs work as the scripts expect; what no machine
// here can show (addresses, quitting, sounds, logs) is printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            return ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        /// <summary>
        /// Copies the object and its children with their scripts and field values. References
        /// inside the copied tree point at the copies, as in Unity.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = original.CopyTree(null, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component)
                {
                    // Unlike Unity, which copies only serialized fields, this copies every
                    // instance field reflection returns, private ones included, then remaps
                    // references into the copy.
                    foreach (var field in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
                    }
                }
            }
            Engine.Awake();
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object copy))
            {
                return copy;
            }
            if (value is Array array)
            {
                array = (Array)array.Clone();
                for (int i = 0; i < array.Length; i++)
                {
                    array.SetValue(Remap(array.GetValue(i), map), i);
                }
                return array;
            }
            return value;
        }

        public static void DontDestroyOnLoad(GameObject target)
        {
            target.kept = true;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal GameObject parent;
        internal List<GameObject> children = new List<GameObject>();
        internal bool kept;
        bool active = true;

        /// <summary>
        /// An object made while the host builds a scene belongs to it; one made outside any
        /// scene is a prefab, and its scripts get no messages.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            Add(new Transform());
            // In Unity every new GameObject joins the open scene and gets messages; here only
            // objects made while a scene is built join Engine.objects.
            if (Engine.building)
            {
                Engine.objects.Add(this);
            }
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }
        internal bool activeInHierarchy { get { return active && (parent == null || parent.activeInHierarchy); } }
        internal bool Kept { get { return kept || parent != null && parent.Kept; } }

        public void SetActive(bool value)
        {
            // Unity sends OnEnable or OnDisable here, and Awake on first activation; this stub
            // only flips the flag, and any pending Awake and Start arrive at the next Frame.
            active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Add(new T());
        }

        Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Only active objects are found.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        internal GameObject CopyTree(GameObject copyParent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { active = active };
            if (!Engine.building)
            {
                Engine.objects.Add(copy);
            }
            copy.transform.SetParent(copyParent == null ? null : copyParent.transform);
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (Component component in components.Skip(1))
            {
                map[component] = copy.Add((Component)Activator.CreateInstance(component.GetType()));
            }
            foreach (GameObject child in children)
            {
                child.CopyTree(copy, map);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 forward = new Vector3(0, 0, 1);

        public void SetParent(Transform parent)
        {
            if (gameObject.parent != null)
            {
                gameObject.parent.children.Remove(gameObject);
            }
            gameObject.parent = parent == null ? null : parent.gameObject;
            if (parent != null)
            {
                parent.gameObject.children.Add(gameObject);
            }
        }

        public void LookAt(Transform target)
        {
            // Unity's LookAt turns the rotation; this stub has no rotation and only sets forward
            // to the unit vector toward the target.
            forward = (target.position - position).normalized;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        /// <summary>
        /// Runs the routine up to its first yield; the engine resumes it once its wait has passed.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Step(this, routine);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, Engine.time + time, methodName));
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    /// <summary>
    /// Runs the frames for the host: scene loads, the messages, coroutines and Invoke.
    /// </summary>
    public static class Engine
    {
        /// <summary>The host's builders, by build index.</summary>
        public static Action[] scenes;
        public static bool quit;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static bool building;
        internal static double time;
        internal static int pendingLevel = -1;
        internal static AsyncOperation loading;
        internal static List<(MonoBehaviour owner, double due, IEnumerator routine)> routines = new List<(MonoBehaviour, double, IEnumerator)>();
        internal static List<(MonoBehaviour owner, double due, string method)> invokes = new List<(MonoBehaviour, double, string)>();

        /// <summary>
        /// Forgets every object, wait and saved value read so far, as a new run of the game does.
        /// </summary>
        public static void Reset()
        {
            objects.Clear();
            routines.Clear();
            invokes.Clear();
            time = 0;
            pendingLevel = -1;
            quit = false;
            Time.timeScale = 1;
            PlayerPrefs.values = null;
        }

        public static void Press(KeyCode key)
        {
            Input.down = key;
            Frame();
            Input.down = null;
        }

        public static void Frame(float seconds = 0.02f)
        {
            if (pendingLevel >= 0)
            {
                Load();
            }
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            Awake();
            foreach (MonoBehaviour script in Scripts().Where(s => !s.started))
            {
                script.started = true;
                Send(script, "Start");
            }
            foreach (MonoBehaviour script in Scripts())
            {
                // Unity may run FixedUpdate zero or several times a frame to keep its fixed step;
                // here each active script gets exactly one per Frame.
                Send(script, "FixedUpdate");
            }
            foreach (MonoBehaviour script in Scripts())
            {
                Send(script, "Update");
            }
            foreach (var invoke in invokes.Where(i => i.due <= time + 0.0001).ToList())
            {
                invokes.Remove(invoke);
                Send(invoke.owner, invoke.method);
            }
            foreach (var routine in routines.Where(r => r.due <= time + 0.0001).ToList())
            {
                routines.Remove(routine);
                Step(routine.owner, routine.routine);
            }
        }

        internal static void Awake()
        {
            foreach (MonoBehaviour script in Scripts().Where(s => !s.awoken))
            {
                script.awoken = true;
                Send(script, "Awake");
            }
        }

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            // Unity stops a script's coroutines when its object is deactivated; here only a
            // destroyed owner ends them.
            if (!owner.destroyed && routine.MoveNext())
            {
                routines.Add((owner, time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0), routine));
            }
        }

        static List<MonoBehaviour> Scripts()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        static void Send(MonoBehaviour script, string message)
        {
            if (!script.destroyed && script.gameObject.activeInHierarchy)
            {
                script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
                    ?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }

        static void Load()
        {
            foreach (GameObject o in objects.Where(o => !o.Kept).ToList())
            {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
                objects.Remove(o);
            }
            Application.loadedLevel = pendingLevel;
            pendingLevel = -1;
            building = true;
            scenes[Application.loadedLevel]();
            building = false;
            if (loading != null)
            {
                loading.isDone = true;
            }
            Awake();
        }
    }

    public static class Application
    {
        public static int loadedLevel;

        /// <summary>
        /// As in Unity, the load completes at the start of the next frame.
        /// </summary>
        public static void LoadLevel(int index)
        {
            Engine.pendingLevel = index;
            Engine.loading = null;
        }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            LoadLevel(index);
            // Unity's async load can span several frames and reports progress; here it completes
            // at the next frame's start like LoadLevel.
            return Engine.loading = new AsyncOperation();
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("Application.OpenURL: " + url);
        }

        public static void Quit()
        {
            // Unity writes PlayerPrefs to disk on quit; this Quit never calls PlayerPrefs.Save.
            Console.WriteLine("Application.Quit: the game quits");
            Engine.quit = true;
        }
    }

    /// <summary>
    /// Keeps its values in PlayerPrefs.txt in the working directory; Save writes them there.
    /// </summary>
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        internal static Dictionary<string, int> values;

        static Dictionary<string, int> Values
        {
            get
            {
                return values ??= File.Exists(file)
                    ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                    : new Dictionary<string, int>();
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }

        public static void Save()
        {
            File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static KeyCode? down;

        public static bool GetKeyDown(KeyCode key)
        {
            return down == key;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine("Debug.Log: " + message);
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("AudioSource.PlayOneShot: " + clip.name);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
    }

    /// <summary>
    /// A sphere of the given radius around its object.
    /// </summary>
    public class Collider : Component
    {
        public float radius = 0.5f;

        /// <summary>
        /// Hits where the ray enters the sphere; a ray that starts inside misses, as in Unity.
        /// </summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 toOrigin = ray.origin - transform.position;
            float b = Vector3.Dot(toOrigin, ray.direction);
            float discriminant = b * b - Vector3.Dot(toOrigin, toOrigin) + radius * radius;
            float distance = -b - (float)Math.Sqrt(discriminant);
            if (discriminant < 0 || distance < 0 || distance > maxDistance)
            {
                return false;
            }
            hitInfo.distance = distance;
            return true;
        }
    }

    public struct RaycastHit
    {
        public float distance;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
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

        public float magnitude { get { return (float)Math.Sqrt(Dot(this, this)); } }
        public Vector3 normalized { get { float m = magnitude; return m == 0 ? this : new Vector3(x / m, y / m, z / m); } }

        public static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public class HideInInspector : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { }
}
