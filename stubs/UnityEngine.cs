// Stand-in for the game engine's core API (UnityEngine), just the members this game calls, plus the host's frame and input driving.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using Facebook.Unity;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName;

        // A Component shares its GameObject's name.
        public string name
        {
            get => this is Component c ? c.gameObject.name : objectName;
            set
            {
                if (this is Component c)
                    c.gameObject.name = value;
                else
                    objectName = value;
            }
        }

        /// <summary>
        /// Destruction is immediate: the object compares equal to null and its children and
        /// components go at once, where Unity delays actual destruction until after the current
        /// Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go && !go.destroyed)
                go.DestroyTree();
            else if (obj is Component c && !(c is Transform) && !c.destroyed)
                c.gameObject.RemoveComponent(c);
            else if (obj != null)
                obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
                go.Root.kept = true;
        }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object obj) => obj != null;
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                isEnabled = value;
                if (this is MonoBehaviour mb)
                    EngineHost.Sync(mb);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, enableCalled, started, startQueued;
        internal bool live => !destroyed && enabled && gameObject.activeInHierarchy;

        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartRoutine(this, routine);
        public void StopCoroutine(Coroutine routine) => EngineHost.StopRoutine(routine);
        public void Invoke(string methodName, float delay) => EngineHost.AddInvoke(this, methodName, delay);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        private bool active = true;

        public GameObject() : this("New Game Object")
        {
        }

        // Active, a root, and part of the current scene.
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            EngineHost.objects.Add(this);
        }

        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy);
        internal GameObject Root => transform.parentT == null ? this : transform.parentT.gameObject.Root;

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            active = value;
            SyncTree();
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform))
                return transform;
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb)
            {
                EngineHost.behaviours.Add(mb);
                EngineHost.Sync(mb);
            }
            return c;
        }

        /// <summary>
        /// Matches the whole name only; Unity's GameObject.Find also accepts a hierarchy path such
        /// as "Parent/Child".
        /// </summary>
        public static GameObject Find(string name) => EngineHost.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);

        // After an activity change: first Awake, OnEnable/OnDisable, and coroutines stopped where now inactive.
        internal void SyncTree()
        {
            foreach (MonoBehaviour mb in TreeBehaviours().ToArray())
            {
                if (!mb.gameObject.activeInHierarchy)
                    EngineHost.StopAll(mb);
                EngineHost.Sync(mb);
            }
        }

        private IEnumerable<MonoBehaviour> TreeBehaviours() =>
            components.OfType<MonoBehaviour>().Concat(transform.children.SelectMany(t => t.gameObject.TreeBehaviours()));

        internal void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                bool wasEnabled = mb.enableCalled;
                mb.enableCalled = false;
                if (wasEnabled)
                    EngineHost.Call(mb, "OnDisable");
                EngineHost.StopAll(mb);
            }
            c.destroyed = true;
            components.Remove(c);
        }

        internal void DestroyTree()
        {
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.DestroyTree();
            foreach (Component c in components.ToArray())
                RemoveComponent(c);
            transform.parentT?.children.Remove(transform);
            destroyed = true;
        }
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// eulerAngles and localEulerAngles are separate fields that nothing links or reads for
        /// position, where in Unity eulerAngles is the world rotation derived from localEulerAngles
        /// and the parents' rotations.
        /// </summary>
        public Vector3 localPosition, eulerAngles, localEulerAngles;
        public Vector3 localScale = Vector3.one;

        // World = parent position + parent's lossy scale * local position (no rotation in the maths).
        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.position + Vector3.Scale(parentT.lossyScale, localPosition);
            set
            {
                Vector3 d = parentT == null ? value : value - parentT.position, s = parentT == null ? Vector3.one : parentT.lossyScale;
                localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }

        public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
        public Transform parent { get => parentT; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        // Keeps localPosition.
        public void SetParent(Transform newParent)
        {
            // Unity's SetParent(parent) and parent setter keep the world position by default, so
            // an object parented here under a moved or scaled parent ends up at a different world
            // position than in Unity.
            if (ReferenceEquals(newParent, parentT))
                return;
            parentT?.children.Remove(this);
            parentT = newParent;
            newParent?.children.Add(this);
            gameObject.SyncTree();
        }
    }

    /// <summary>
    /// Derives from Component, not Transform, so it has no position or parent of its own; Unity's
    /// RectTransform is a Transform and takes the place of the object's Transform.
    /// </summary>
    public class RectTransform : Component
    {
        public Rect rect;
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) => (this.x, this.y) = (x, y);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
        public Vector3(float x, float y) : this(x, y, 0)
        {
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        /// <summary>
        /// Exact comparison of each component, where Unity's Vector3 == treats vectors closer than
        /// about 1e-5 as equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => HashCode.Combine(x, y, z);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.z, b.z, t));
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) => (this.x, this.y, this.width, this.height) = (x, y, width, height);

        public Vector2 size => new Vector2(width, height);
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1) => (this.r, this.g, this.b, this.a) = (r, g, b, a);

        public static Color white => new Color(1, 1, 1);
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;

        // t is clamped to 0..1, and t = 1 lands exactly on b.
        public static float Lerp(float a, float b, float t)
        {
            t = Clamp(t, 0f, 1f);
            return t >= 1 ? b : a + (b - a) * t;
        }

        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static float Sin(float f) => (float)Math.Sin(f);
    }

    public static class Random
    {
        private static System.Random rng = new System.Random();

        public static void InitState(int seed) => rng = new System.Random(seed);
        public static int Range(int min, int maxExclusive) => maxExclusive <= min ? min : rng.Next(min, maxExclusive);
    }

    // A simulated clock: it moves only by the frames the host runs.
    public static class Time
    {
        internal static double scaledTime, realTime;

        /// <summary>
        /// Every frame lasts exactly frameTime (1/60 s) here, scaled by timeScale; Unity measures
        /// real frame durations.
        /// </summary>
        public static float deltaTime { get; private set; } = EngineHost.frameTime;
        public static float unscaledDeltaTime { get; private set; } = EngineHost.frameTime;
        public static float timeScale { get; set; } = 1;
        public static float time => (float)scaledTime;
        public static float realtimeSinceStartup => (float)realTime;

        internal static void Advance(float frameTime)
        {
            (unscaledDeltaTime, deltaTime) = (frameTime, frameTime * timeScale);
            scaledTime += deltaTime;
            realTime += frameTime;
        }

        internal static void Reset()
        {
            scaledTime = realTime = 0;
            timeScale = 1;
            deltaTime = unscaledDeltaTime = EngineHost.frameTime;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal long waitFrame;
        internal double until; // scaled time for WaitForSeconds, frame number for WaitForEndOfFrame
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        private static Vector3 mouse, lastMouse, moved;
        private static bool held, lastHeld, down, up;
        private static Touch[] touchList = new Touch[0];

        public static Vector3 mousePosition => mouse;
        /// <summary>
        /// Only button 0 is simulated; buttons 1 and 2 always read false here.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        /// <summary>
        /// Only "Mouse Y" moves, as the mouse's y change since the last frame times 0.1; every
        /// other axis reads 0, where Unity reads "Mouse X", "Horizontal" and others and throws
        /// ArgumentException for an axis its Input Manager does not define.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Mouse Y" ? moved.y * 0.1f : 0;
        public static Touch[] touches => touchList;
        public static int touchCount => touchList.Length;
        public static Touch GetTouch(int index) => touchList[index];

        // Host side: the state now; down/up/axes come from the change between one frame and the next.
        public static void SetMouse(Vector3 position, bool buttonHeld) => (mouse, held) = (position, buttonHeld);
        public static void SetTouches(params Touch[] touches) => touchList = touches ?? new Touch[0];

        internal static void NextFrame()
        {
            (down, up, moved) = (held && !lastHeld, !held && lastHeld, mouse - lastMouse);
            (lastMouse, lastHeld) = (mouse, held);
        }

        internal static void Reset()
        {
            mouse = lastMouse = moved = Vector3.zero;
            held = lastHeld = down = up = false;
            touchList = new Touch[0];
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable so the host can choose a screen size; Unity's Screen.width and Screen.height
        /// are read-only.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Only int values are held; Unity's PlayerPrefs also stores floats and strings.
        /// </summary>
        private static Dictionary<string, int> store = new Dictionary<string, int>();
        private static string filePath;

        // Host side: null keeps the prefs in memory; a path loads them from its "key=value" lines and every change rewrites it.
        public static string FilePath
        {
            get => filePath;
            set
            {
                filePath = value;
                if (value == null)
                    return;
                store = new Dictionary<string, int>();
                foreach (string line in File.Exists(value) ? File.ReadAllLines(value) : new string[0])
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0 && int.TryParse(line.Substring(eq + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v))
                        store[line.Substring(0, eq)] = v;
                }
            }
        }

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => store.TryGetValue(key, out int v) ? v : defaultValue;
        /// <summary>
        /// Unity, by contrast, writes prefs to disk only on PlayerPrefs.Save or when the
        /// application quits.
        /// </summary>
        public static void SetInt(string key, int value) => Change(() => store[key] = value);
        public static void DeleteKey(string key) => Change(() => store.Remove(key));

        public static void Save()
        {
            if (filePath != null)
                File.WriteAllLines(filePath, store.Select(p => p.Key + "=" + p.Value.ToString(CultureInfo.InvariantCulture)));
        }

        private static void Change(Action change)
        {
            change();
            Save();
        }

        internal static void Reset()
        {
            filePath = null;
            store = new Dictionary<string, int>();
        }
    }

    public enum RuntimePlatform { WindowsEditor, Android, IPhonePlayer }

    public enum SystemLanguage { English, Turkish, German, Spanish, French, Italian, Portuguese, Russian, Unknown }

    public static class Application
    {
        public static string lastOpenedURL { get; internal set; }
        /// <summary>
        /// Fixed at WindowsEditor on any machine; Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.WindowsEditor;

        // From the UI culture's English language name ("Turkish (Türkiye)" gives Turkish), else English.
        public static SystemLanguage systemLanguage =>
            Enum.TryParse(CultureInfo.CurrentUICulture.EnglishName.Split(" (")[0], out SystemLanguage language) ? language : SystemLanguage.English;

        /// <summary>
        /// Nothing is opened: the URL is only kept in lastOpenedURL, a member Unity lacks, and
        /// logged, where Unity hands it to the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url)
        {
            lastOpenedURL = url;
            Debug.Log("OpenURL: " + url);
        }
    }

    // Both write a line to Console.Out, looked up at call time so a test can redirect it.
    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message?.ToString() ?? "Null");
        /// <summary>
        /// Printed the same way as Log, with no error marking; Unity's console records LogError as
        /// an error entry.
        /// </summary>
        public static void LogError(object message) => Console.Out.WriteLine(message?.ToString() ?? "Null");
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => EngineHost.objects.Where(o => o.activeInHierarchy && o.tag == "MainCamera")
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        // Orthographic: the screen maps onto a 2*size*aspect by 2*size view centred on the camera; the ray looks along +z.
        public Ray ScreenPointToRay(Vector3 screenPoint)
        {
            float aspect = Screen.width / (float)Screen.height;
            Vector3 offset = new Vector3((screenPoint.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                (screenPoint.y / Screen.height - 0.5f) * 2 * orthographicSize, 0);
            // The direction is fixed at +z and the camera's rotation is ignored, where Unity's ray
            // follows the camera's forward axis.
            return new Ray(transform.position + offset, new Vector3(0, 0, 1));
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) => (this.origin, this.direction) = (origin, direction);
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public Transform transform;
    }

    public static class Physics
    {
        // Hits the active enabled BoxColliders whose x,y extent holds the ray origin; the one nearest in z wins.
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = default;
            float best = float.MaxValue;
            foreach (BoxCollider box in EngineHost.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<BoxCollider>()))
            {
                Vector3 center = box.transform.position + box.center, extents = Vector3.Scale(box.size, box.transform.lossyScale) / 2;
                float dz = Math.Abs(center.z - ray.origin.z);
                // The ray's direction is not used and a box behind the origin can be hit, where
                // Unity's Raycast only hits colliders ahead along the direction.
                if (box.enabled && dz < best && Math.Abs(ray.origin.x - center.x) <= Math.Abs(extents.x) && Math.Abs(ray.origin.y - center.y) <= Math.Abs(extents.y))
                {
                    best = dz;
                    hit = new RaycastHit { collider = box, transform = box.transform, point = new Vector3(ray.origin.x, ray.origin.y, center.z - Math.Abs(extents.z)) };
                }
            }
            return hit.collider != null;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one, center;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Sprite : Object
    {
        public Bounds bounds { get; private set; }

        // Host side: a sprite of the given size in world units.
        public static Sprite Create(string name, float width, float height) =>
            new Sprite { name = name, bounds = new Bounds { size = new Vector3(width, height, 0) } };
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class AudioClip : Object
    {
    }

    // Loads from the Resources folder beside the running program.
    public static class Resources
    {
        private static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object
        {
            string full = Path.Combine(Root, path);
            return Files(Path.GetDirectoryName(full)).Where(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full))
                .Select(FromFile<T>).FirstOrDefault(o => o != null);
        }

        public static T[] LoadAll<T>(string folder) where T : Object => Files(Path.Combine(Root, folder)).Select(FromFile<T>).Where(o => o != null).ToArray();

        private static IEnumerable<string> Files(string dir) => !Directory.Exists(dir) ? Enumerable.Empty<string>()
            : Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta")).OrderBy(Path.GetFileName, StringComparer.Ordinal);

        // TextAsset: any file as text; AudioClip: any file, empty; Sprite: a .png sized from its IHDR at 100 pixels per unit.
        private static T FromFile<T>(string file) where T : Object
        {
            string name = Path.GetFileNameWithoutExtension(file);
            if (typeof(T) == typeof(TextAsset))
                return new TextAsset { name = name, text = File.ReadAllText(file) } as T;
            if (typeof(T) == typeof(AudioClip))
                return new AudioClip { name = name } as T;
            // Any other type, such as GameObject or Object, loads nothing, where Unity's
            // Resources.Load also returns prefabs and other asset types.
            if (typeof(T) != typeof(Sprite) || !file.EndsWith(".png", StringComparison.OrdinalIgnoreCase))
                return null;
            byte[] header = new byte[24];
            using (FileStream stream = File.OpenRead(file))
                stream.ReadAtLeast(header, header.Length, false);
            Func<int, float> units = i => (header[i] << 24 | header[i + 1] << 16 | header[i + 2] << 8 | header[i + 3]) / 100f;
            return Sprite.Create(name, units(16), units(20)) as T;
        }
    }

    public class Animator : Behaviour
    {
        // Host side: clip length per state name (an unknown state lasts 1 s), and the state now playing.
        public Dictionary<string, float> stateLengths = new Dictionary<string, float>();
        public string currentState { get; private set; }

        public void Play(string stateName) => currentState = stateName;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo(currentState != null && stateLengths.TryGetValue(currentState, out float l) ? l : 1);
    }

    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(float length) => this.length = length;

        public float length { get; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true once Play is called, as no particles are simulated and there is no
        /// Stop; in Unity it turns false when a non-looping system finishes.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute, loop;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop is called, looping or not, where Unity's turns false
        /// once a non-looping clip has finished.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    // What the host program and the tests drive the engine with.
    public static class EngineHost
    {
        public const float frameTime = 1 / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(MonoBehaviour target, MethodInfo method, double due)> invokes = new List<(MonoBehaviour, MethodInfo, double)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static long frameCount;
        private static bool endOfFrameStarted, building;
        private static GameObject pressed;
        internal static bool inFrame;

        public static IEnumerable<GameObject> AllObjects => objects.Where(o => !o.destroyed).ToArray();
        public static GameObject FindAny(string name) => objects.FirstOrDefault(o => !o.destroyed && o.name == name);

        public static void Run(float seconds)
        {
            for (long i = (long)Math.Round(seconds / (double)frameTime); i > 0; i--)
                Frame();
        }

        public static void Frame()
        {
            frameCount++;
            inFrame = true;
            endOfFrameStarted = false;
            Time.Advance(frameTime);
            Input.NextFrame();
            DispatchMouse();
            MonoBehaviour[] starting = pendingStart.Where(b => !b.destroyed).ToArray();
            pendingStart.Clear();
            foreach (MonoBehaviour mb in starting)
            {
                if (!mb.live)
                {
                    pendingStart.Add(mb);
                    continue;
                }
                mb.started = true;
                Call(mb, "Start");
            }
            // Only Awake, OnEnable, OnDisable, Start, Update and OnMouseUpAsButton are ever sent;
            // LateUpdate, FixedUpdate, OnDestroy and other Unity messages are never called, so a
            // destroyed behaviour gets OnDisable only.
            foreach (MonoBehaviour mb in behaviours.ToArray().Where(b => b.started && b.live))
                Call(mb, "Update");
            var due = invokes.Where(i => i.due <= Time.scaledTime).ToArray();
            invokes.RemoveAll(i => i.due <= Time.scaledTime);
            foreach (var (target, method, _) in due.Where(i => i.target != null && i.target.gameObject.activeInHierarchy))
                Guard(() => method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null));
            ResumeCoroutines(false);
            DOTween.Advance(Time.deltaTime);
            endOfFrameStarted = true;
            ResumeCoroutines(true);
            string scene = SceneManager.pending;
            SceneManager.pending = null;
            if (scene != null)
                SceneManager.Load(scene);
            inFrame = false;
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        // For tests: an empty world with fresh clocks, input, screen, prefs and stand-in services.
        public static void Reset()
        {
            inFrame = true; // a LoadScene from an OnDisable below stays pending, then is dropped
            foreach (GameObject go in AllObjects.Where(o => o.transform.parent == null))
                Object.Destroy(go);
            foreach (IList list in new IList[] { objects, behaviours, pendingStart, coroutines, invokes })
                list.Clear();
            pressed = null;
            frameCount = 0;
            inFrame = building = false;
            DOTween.Clear();
            SceneManager.Reset();
            Time.Reset();
            Input.Reset();
            (Screen.width, Screen.height) = (1080, 1920);
            PlayerPrefs.Reset();
            Application.lastOpenedURL = null;
            Advertisement.Reset();
            FB.Reset();
            AppStore.Reset();
        }

        // OnMouseUpAsButton goes to the object the mouse ray hit both when the button went down and when it came up.
        private static void DispatchMouse()
        {
            if (Input.GetMouseButtonDown(0))
                pressed = MouseHit();
            if (!Input.GetMouseButtonUp(0))
                return;
            GameObject hit = MouseHit();
            if (hit != null && hit == pressed)
            {
                foreach (MonoBehaviour mb in hit.GetComponents<MonoBehaviour>().Where(b => b.live))
                    Call(mb, "OnMouseUpAsButton");
            }
            pressed = null;
        }

        private static GameObject MouseHit()
        {
            Camera cam = Camera.main;
            return cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit) ? hit.collider.gameObject : null;
        }

        // Brings a behaviour's Awake/OnEnable/OnDisable up to date with its state (held back while a scene is built).
        internal static void Sync(MonoBehaviour mb)
        {
            if (building || mb.destroyed)
                return;
            if (!mb.awoken && mb.gameObject.activeInHierarchy)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.live && !mb.enableCalled)
            {
                mb.enableCalled = true;
                Call(mb, "OnEnable");
                if (!mb.started && !mb.startQueued)
                {
                    mb.startQueued = true;
                    pendingStart.Add(mb);
                }
            }
            else if (!mb.live && mb.enableCalled)
            {
                mb.enableCalled = false;
                Call(mb, "OnDisable");
            }
        }

        // Awake/OnEnable of what the builder made run after it returns, in creation order.
        internal static void BuildScene(Action build)
        {
            building = true;
            Guard(build);
            building = false;
            foreach (MonoBehaviour mb in behaviours.ToArray())
                Sync(mb);
        }

        // Lifecycle and invoked methods: any access, no parameters, looked up the class hierarchy once per type.
        private static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found))
                return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(type, name)] = found;
        }

        // An IEnumerator-returning message (such as Start) runs as a coroutine, as in the engine.
        internal static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo method = FindMethod(mb.GetType(), name);
            if (method != null)
                Guard(() => StartRoutine(mb, method.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null) as IEnumerator));
        }

        // A script's exception is printed (message and first stack line) and the frame goes on, as in the engine.
        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        private static void LogException(Exception e) =>
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + (e.StackTrace ?? "").Split('\n')[0].TrimEnd());

        internal static void AddInvoke(MonoBehaviour mb, string name, float delay)
        {
            MethodInfo method = FindMethod(mb.GetType(), name);
            if (method == null)
                Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
            else
                invokes.Add((mb, method, Time.scaledTime + delay));
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
                return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopRoutine(Coroutine c)
        {
            if (c == null)
                return;
            c.done = true;
            coroutines.Remove(c);
        }

        internal static void StopAll(MonoBehaviour mb)
        {
            foreach (Coroutine c in coroutines.Where(x => ReferenceEquals(x.owner, mb)))
                c.done = true;
            coroutines.RemoveAll(x => x.done);
        }

        // Runs a coroutine on to its next yield; a yielded IEnumerator runs nested inside it first.
        private static void Step(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e);
                    c.done = true;
                    break;
                }
                if (c.done)
                    break;
                if (!more)
                {
                    c.stack.Pop();
                    c.done = c.stack.Count == 0;
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                (c.wait, c.waitFrame) = (top.Current, frameCount);
                if (c.wait is WaitForSeconds w)
                    c.until = Time.scaledTime + w.seconds;
                else if (c.wait is WaitForEndOfFrame)
                    c.until = inFrame && !endOfFrameStarted ? frameCount : frameCount + 1;
                return;
            }
            coroutines.Remove(c);
        }

        // null, WaitForSeconds and a Coroutine resume from the next frame on; WaitForEndOfFrame at its frame's end.
        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                bool ready = c.wait is WaitForEndOfFrame ? endOfFrame && frameCount >= c.until
                    : !endOfFrame && frameCount > c.waitFrame && (c.wait is WaitForSeconds ? Time.scaledTime >= c.until : !(c.wait is Coroutine other) || other.done);
                if (ready && !c.done)
                    Step(c);
            }
        }
    }
}
