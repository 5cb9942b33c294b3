// A stand-in for the Unity engine, which is not here: not Unity's code, only the types and members
// that the game's scripts and the example call. It does the engine's part plainly so that the
// scripts run: objects and components, messages sent by name, frames on a simulated clock,
// coroutines, 2D box physics, scene loading, PlayerPrefs in a text file, input and a camera.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponentAttribute : Attribute
    {
        public readonly Type Type;
        public RequireComponentAttribute(Type type) { Type = type; }
    }

    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        public readonly Transform transform;
        private readonly List<Component> _components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            SceneManager.Objects.Add(this);
        }

        /// <summary>
        /// Matches the whole name only, earliest created first; Unity also reads a name containing
        /// "/" as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => SceneManager.Objects.FirstOrDefault(o => o.name == name);

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));

        private Component AddComponent(Type type)
        {
            foreach (RequireComponentAttribute required in type.GetCustomAttributes(typeof(RequireComponentAttribute), true))
            {
                if (!_components.Any(required.Type.IsInstanceOfType)) AddComponent(required.Type);
            }
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            _components.Add(component);
            // A component added to a running scene wakes at once; a scene being built wakes whole.
            if (!SceneManager.Building) Host.Send(component, "Awake");
            return component;
        }

        public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

        internal IEnumerable<Component> Components => _components;
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string name => gameObject.name;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() =>
            transform.Children.SelectMany(c => c.GetComponentsInChildren<T>()).Prepend(GetComponent<T>()).Where(c => c != null).ToArray();
    }

    public class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> Children = new List<Transform>();
        public Vector3 localPosition;

        public Transform parent
        {
            get { return _parent; }
            // Keeps localPosition, so the world position moves with the new parent; Unity's parent
            // setter keeps the world position instead.
            set { _parent?.Children.Remove(this); _parent = value; value?.Children.Add(this); }
        }

        public Vector3 position
        {
            // Adds positions only; Unity also applies the parents' rotation and scale.
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }
    }

    public class RectTransform : Component
    {
        public Vector2 offsetMin;
        public Vector2 offsetMax;
    }

    public class MonoBehaviour : Component
    {
        internal bool Started;

        public void StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);

        public void StopAllCoroutines() => Host.StopCoroutines(this);
    }

    public class WaitForSeconds
    {
        internal readonly float Seconds;
        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float Seconds;
        public WaitForSecondsRealtime(float seconds) { Seconds = seconds; }
    }

    /// <summary>
    /// The engine's player loop, which the host (example/) runs a frame at a time.
    /// </summary>
    public static class Host
    {
        private class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Body;
            public double Until;
            public bool Realtime;
        }

        private static readonly List<Routine> Routines = new List<Routine>();
        private static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Send(Component component, string message, params object[] args)
        {
            if (!(component is MonoBehaviour)) return;
            Type type = component.GetType();
            if (!Methods.TryGetValue((type, message), out MethodInfo method))
            {
                Methods[(type, message)] = method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            method?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static void SendAll(string message) => SendAll(Behaviours(), message);

        internal static void SendAll(IEnumerable<Component> components, string message, params object[] args)
        {
            foreach (Component component in components.ToList()) Send(component, message, args);
        }

        private static List<MonoBehaviour> Behaviours() =>
            SceneManager.Objects.SelectMany(o => o.Components).OfType<MonoBehaviour>().ToList();

        /// <summary>
        /// One frame: Start where due, then FixedUpdate and the physics step (not while time stands
        /// still), Update, the coroutines, and a scene load asked for during the frame.
        /// </summary>
        public static void Frame()
        {
            // Every frame lasts exactly fixedDeltaTime, 1/60 s, with FixedUpdate once per frame;
            // Unity's frame times vary and FixedUpdate may run zero or several times in one.
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            Time.Now += Time.deltaTime;
            Time.RealNow += Time.fixedDeltaTime;

            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.Started))
            {
                behaviour.Started = true;
                Send(behaviour, "Start");
            }
            if (Time.timeScale > 0)
            {
                SendAll("FixedUpdate");
                Physics2D.Step(Time.deltaTime);
            }
            SendAll("Update");
            foreach (Routine routine in Routines.ToList())
            {
                if (Routines.Contains(routine) && (routine.Realtime ? Time.RealNow : Time.Now) >= routine.Until - 1e-6) Step(routine);
            }
            Input.EndFrame();
            SceneManager.EndFrame();
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { Owner = owner, Body = body };
            Routines.Add(routine);
            Step(routine);
        }

        internal static void StopCoroutines(MonoBehaviour owner) => Routines.RemoveAll(r => owner == null || r.Owner == owner);

        private static void Step(Routine routine)
        {
            if (!routine.Body.MoveNext())
            {
                Routines.Remove(routine);
                return;
            }
            object wait = routine.Body.Current;
            routine.Realtime = wait is WaitForSecondsRealtime;
            routine.Until = wait is WaitForSeconds scaled ? Time.Now + scaled.Seconds
                : wait is WaitForSecondsRealtime real ? Time.RealNow + real.Seconds : 0;
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 1f / 60f;
        public static float deltaTime { get; internal set; }
        internal static double Now;
        internal static double RealNow;
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
        private static bool _button;
        private static bool _buttonDown;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetKeyDown(KeyCode key) => KeysDown.Contains(key);

        public static bool GetMouseButton(int button) => button == 0 && _button;

        public static bool GetMouseButtonDown(int button) => button == 0 && _buttonDown;

        /// <summary>The host presses a key for the next frame.</summary>
        public static void PressKey(KeyCode key) => KeysDown.Add(key);

        /// <summary>The host moves the pointer (a touch or the mouse), held down or not.</summary>
        public static void SetPointer(bool held, Vector3 position)
        {
            _buttonDown |= held && !_button;
            _button = held;
            mousePosition = position;
        }

        internal static void EndFrame()
        {
            KeysDown.Clear();
            _buttonDown = false;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1920×1080 size; Unity reports the real window or display.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
    }

    public class Camera : Component
    {
        public float orthographicSize = 5f;

        /// <summary>
        /// The first object with a Camera, whatever its tag; Unity's Camera.main is the first
        /// enabled camera tagged "MainCamera".
        /// </summary>
        public static Camera main => SceneManager.Objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 ScreenToWorldPoint(Vector3 point)
        {
            float halfWidth = orthographicSize * Screen.width / Screen.height;
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (point.x / Screen.width * 2 - 1) * halfWidth,
                centre.y + (point.y / Screen.height * 2 - 1) * orthographicSize, centre.z + point.z);
        }
    }

    /// <summary>
    /// Kept in a plain text file, a "key=value" line each, written on every change.
    /// </summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Unity keeps PlayerPrefs in a platform store such as the registry and writes them on Save
        /// or quit; this file, under the user's application data, outlives every run.
        /// </summary>
        public static string FilePath = System.IO.Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify),
            "pong", "playerprefs.txt");

        private static Dictionary<string, string> Read() => File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        private static void Set(string key, string value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value;
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, prefs.Select(p => p.Key + "=" + p.Value));
        }

        public static string GetString(string key, string defaultValue = "") =>
            Read().TryGetValue(key, out string value) ? value : defaultValue;

        public static void SetString(string key, string value) => Set(key, value);

        public static int GetInt(string key, int defaultValue = 0) =>
            Read().TryGetValue(key, out string value) && int.TryParse(value, out int number) ? number : defaultValue;

        public static void SetInt(string key, int value) => Set(key, value.ToString());

        public static void DeleteAll()
        {
            if (File.Exists(FilePath)) File.Delete(FilePath);
        }
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);

        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    public static class Random
    {
        private static readonly System.Random Source = new System.Random();

        /// <summary>
        /// NextDouble stays below 1, so the result stays below maxInclusive apart from float
        /// rounding; Unity's float Range includes both ends.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (float)Source.NextDouble() * (maxInclusive - minInclusive);

        public static int Range(int minInclusive, int maxExclusive) => Source.Next(minInclusive, maxExclusive);
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);

        /// <summary>
        /// Prints x and y only; Unity's Vector3.ToString prints all three components. Game's screen
        /// shows body positions this way.
        /// </summary>
        public override string ToString() => $"({x:0.00}, {y:0.00})";
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    /// <summary>A named blank placeholder: the game's art is not here.</summary>
    public class Sprite
    {
        public readonly string name;
        public Sprite(string name) { this.name = name; }
    }

    /// <summary>A named blank placeholder: the game's sounds are not here.</summary>
    public class AudioClip
    {
        public readonly string name;
        public AudioClip(string name) { this.name = name; }
    }

    /// <summary>The speaker's stand-in: it prints the name of each clip it plays.</summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool playOnAwake = true;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Prints the clip's name; isPlaying then stays true until Stop, while in Unity it turns
        /// false when the clip ends.
        /// </summary>
        public void Play()
        {
            isPlaying = clip != null;
            if (isPlaying) Console.WriteLine("sound: " + clip.name);
        }

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot != null) Console.WriteLine("sound: " + oneShot.name);
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public struct AnimatorStateInfo
    {
        private readonly string _state;
        internal AnimatorStateInfo(string state) { _state = state; }
        public bool IsName(string name) => name == _state;
    }

    public class Animator : Component
    {
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        /// <summary>The controller the scene gives: it names the current state from the parameters.</summary>
        public Func<Animator, string> controller;

        public bool GetBool(string name) => _bools.TryGetValue(name, out bool value) && value;

        public void SetBool(string name, bool value) => _bools[name] = value;

        /// <summary>
        /// The state follows the parameters at once; in Unity a SetBool changes the state only as
        /// the animator updates through its transitions.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(controller?.Invoke(this));
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;
    }

    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
        public Bounds bounds => new Bounds { center = transform.position, size = size };
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Collider2D collider;
    }

    internal static class Physics2D
    {
        // Sub-steps short enough that a ball at top speed cannot pass through a racket.
        private const int SubSteps = 10;

        internal static void Step(float deltaTime)
        {
            List<Collider2D> colliders = SceneManager.Objects.Select(o => o.GetComponent<Collider2D>()).Where(c => c != null).ToList();
            List<Rigidbody2D> bodies = SceneManager.Objects.Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList();
            for (int step = 0; step < SubSteps; step++)
            {
                foreach (Rigidbody2D body in bodies)
                {
                    // No gravity: bodies move by velocity only, while Unity's Rigidbody2D falls
                    // under gravity by default.
                    body.transform.position += (Vector3)(body.velocity * (deltaTime / SubSteps));
                }
                for (int i = 0; i < colliders.Count; i++)
                {
                    for (int j = i + 1; j < colliders.Count; j++) Resolve(colliders[i], colliders[j]);
                }
            }
        }

        private static void Resolve(Collider2D a, Collider2D b)
        {
            Rigidbody2D bodyA = a.GetComponent<Rigidbody2D>(), bodyB = b.GetComponent<Rigidbody2D>();
            if (bodyA == null && bodyB == null) return;
            Bounds boundsA = a.bounds, boundsB = b.bounds;
            float overlapX = (boundsA.size.x + boundsB.size.x) / 2 - Math.Abs(boundsA.center.x - boundsB.center.x);
            float overlapY = (boundsA.size.y + boundsB.size.y) / 2 - Math.Abs(boundsA.center.y - boundsB.center.y);
            if (overlapX <= 0 || overlapY <= 0) return;

            // The lighter body gives way; a collider with no body never moves.
            bool moveA = bodyB == null || (bodyA != null && bodyA.mass <= bodyB.mass);
            Rigidbody2D body = moveA ? bodyA : bodyB;
            float signX = Math.Sign(moveA ? boundsA.center.x - boundsB.center.x : boundsB.center.x - boundsA.center.x);
            float signY = Math.Sign(moveA ? boundsA.center.y - boundsB.center.y : boundsB.center.y - boundsA.center.y);
            Vector3 position = body.transform.position;
            Vector2 velocity = body.velocity;
            if (overlapX < overlapY)
            {
                position.x += signX * overlapX;
                // A perfect bounce along the axis of least overlap, reflected away from the other
                // box; in Unity the result depends on the bodies' physics materials.
                velocity.x = signX * Math.Abs(velocity.x);
            }
            else
            {
                position.y += signY * overlapY;
                velocity.y = signY * Math.Abs(velocity.y);
            }
            body.transform.position = position;
            body.velocity = velocity;

            // Sent for each resolved overlap, which can repeat on consecutive sub-steps; Unity
            // sends OnCollisionEnter2D once, when a contact begins.
            Host.SendAll(a.gameObject.Components, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject, collider = b });
            Host.SendAll(b.gameObject.Components, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject, collider = a });
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;

        public GameObject[] GetRootGameObjects() => SceneManager.Objects.Where(o => o.transform.parent == null).ToArray();
    }

    public static class SceneManager
    {
        private static readonly List<(string Name, Action Build)> Scenes = new List<(string, Action)>();
        private static int? _pending;
        private static int _active = -1;
        internal static List<GameObject> Objects = new List<GameObject>();
        internal static bool Building;

        public static int sceneCountInBuildSettings => Scenes.Count;

        /// <summary>The host adds each scene to the build, in build order, with what builds it.</summary>
        public static void AddToBuild(string name, Action build) => Scenes.Add((name, build));

        public static Scene GetActiveScene() => new Scene { name = Scenes[_active].Name };

        public static void LoadScene(string sceneName) => LoadScene(Scenes.FindIndex(s => s.Name == sceneName));

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= Scenes.Count) throw new ArgumentException("Scene not in the build: " + sceneBuildIndex);
            _pending = sceneBuildIndex;
        }

        /// <summary>
        /// A load asked for takes effect at the end of the frame: the old scene gets OnDestroy, the
        /// new one is built whole (its fields wired) and then every component gets Awake.
        /// </summary>
        internal static void EndFrame()
        {
            if (_pending == null) return;
            Host.SendAll("OnDestroy");
            Host.StopCoroutines(null);
            Objects = new List<GameObject>();
            _active = _pending.Value;
            _pending = null;
            Building = true;
            Scenes[_active].Build();
            Building = false;
            Host.SendAll("Awake");
        }
    }
}
