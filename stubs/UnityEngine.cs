// Stand-in for the Unity engine (UnityEngine), which can't run here: not the engine, only the
// members that the scripts in src/ call, kept plain, and the class Engine through which the start
// and the tests load a fresh scene and run its frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }
    public class SerializeField : Attribute { }

    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static void Destroy(Object obj) => Engine.Destroy(obj);
        /// <summary>
        /// This only sets the flag that Engine.KeptOnLoad reads, while Unity also moves the object
        /// into a scene kept across loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).keptOnLoad = true;
        public static T FindFirstObjectByType<T>() where T : Object => Engine.Active<T>().FirstOrDefault();
        public static T FindObjectOfType<T>() where T : Object => FindFirstObjectByType<T>();
        // A copy of an asset such as a mesh (the only use here): its fields are copied as they are.
        public static T Instantiate<T>(T original) where T : Object
        {
            T copy = (T)original.MemberwiseClone();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
    }

    public class ScriptableObject : Object { }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad;
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        /// <summary>
        /// Like SetActive below, this sends Awake only: Unity follows Awake with OnEnable for an
        /// enabled behaviour on an active object, and no OnEnable is ever sent in this stub.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T));
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy)
                Engine.Awake(component);
            return component;
        }

        public void SetActive(bool value)
        {
            MonoBehaviour[] before = value ? null : GetComponentsInChildren<MonoBehaviour>();
            activeSelf = value;
            if (value)
            {
                foreach (MonoBehaviour b in GetComponentsInChildren<MonoBehaviour>())
                    if (b.gameObject.activeInHierarchy)
                        Engine.Awake(b);
            }
            else
            {
                foreach (MonoBehaviour b in before)
                    if (b.awoken && b.enabled)
                        Engine.Send(b, "OnDisable");
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        internal IEnumerable<GameObject> Tree() =>
            new[] { this }.Concat(transform.children.SelectMany(t => t.gameObject.Tree()));
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled here only changes the flag that Frame and SendAll read, where Unity
        /// would also send OnEnable or OnDisable.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
    }

    /// <summary>
    /// Positions and rotations are plain offsets: a child's world values add its parent's, with no
    /// turning or scaling of the offset; SetParent keeps the local values.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal Transform() { }
        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 lossyScale => parent is null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            get => parent is null ? localPosition : parent.position + localPosition;
            set => localPosition = parent is null ? value : value - parent.position;
        }

        public Quaternion rotation
        {
            get => parent is null ? localRotation : Quaternion.Euler(parent.rotation.eulerAngles + localRotation.eulerAngles);
            set => localRotation = parent is null ? value : Quaternion.Euler(value.eulerAngles - parent.rotation.eulerAngles);
        }

        /// <summary>
        /// Unity's SetParent(parent) keeps the world position, rotation and scale by default, while
        /// this one keeps the local values. It also sends no Awake or OnDisable when the move
        /// changes whether the object is active in the hierarchy.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class Camera : Behaviour { }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class Renderer : Component
    {
        public Material[] materials { get; set; } = new Material[0];
        public Material material { get => materials.FirstOrDefault(); set => materials = new[] { value }; }
        // Reading materials in Unity gives this renderer its own copies; here both give the same.
        public Material[] sharedMaterials { get => materials; set => materials = value; }
        public Material sharedMaterial { get => material; set => material = value; }
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform[] bones { get; set; }
        public Transform rootBone { get; set; }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
        public Mesh sharedMesh { get => mesh; set => mesh = value; }
    }

    public class Mesh : Object
    {
        Vector3[] points = new Vector3[0];
        public Vector3[] vertices { get => (Vector3[])points.Clone(); set => points = (Vector3[])value.Clone(); }
    }
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { }
    }

    public class Shader : Object
    {
        /// <summary>
        /// A new shader is returned for any name, where Unity gives null for a shader it can't
        /// find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    /// <summary>
    /// The colour properties come from the shader's name: unlit shaders ("Unlit/...", "Hidden/...")
    /// have _Color only, lit ones (such as "Standard") _Color and _EmissionColor. Integer settings
    /// (such as _Cull) are kept as they are set.
    /// </summary>
    public class Material : Object
    {
        readonly Dictionary<string, Color> colors;
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public Material(Shader shader)
        {
            colors = new Dictionary<string, Color> { ["_Color"] = Color.white };
            if (!shader.name.StartsWith("Unlit/") && !shader.name.StartsWith("Hidden/"))
                colors["_EmissionColor"] = Color.black;
        }

        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            ints = new Dictionary<string, int>(source.ints);
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public bool HasProperty(string propertyName) => colors.ContainsKey(propertyName);
        public Color GetColor(string propertyName) => HasProperty(propertyName) ? colors[propertyName] : Color.black;
        public void SetColor(string propertyName, Color value)
        {
            if (HasProperty(propertyName))
                colors[propertyName] = value;
        }
        public void SetInt(string propertyName, int value) => ints[propertyName] = value;
        public int GetInt(string propertyName) => ints.TryGetValue(propertyName, out int value) ? value : 0;
        // Keywords only select shader variants, which matter to a renderer alone.
        public void EnableKeyword(string keyword) { }
    }

    public class AudioSource : Behaviour
    {
        public bool playOnAwake = true;
        public float spatialBlend;
        public float volume = 1f;
        public AudioClip clip;

        /// <summary>
        /// Nothing is played: both methods only log the clip's name and volume, and playOnAwake and
        /// spatialBlend have no effect.
        /// </summary>
        public void Play() => Debug.Log($"Son joué : {clip?.name} (volume {volume})");
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) =>
            Debug.Log($"Son joué : {clip?.name} en {position} (volume {volume})");
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1f, 1f, 1f);
        public static Color black => new Color(0f, 0f, 0f);
        public static Color yellow => new Color(1f, 1f, 0f);
        public static Color operator *(Color c, float f) => new Color(c.r * f, c.g * f, c.b * f, c.a * f);
        public override string ToString() => Engine.Format(r, g, b, a);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0f, 0f);
        public override string ToString() => Engine.Format(x, y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 one => new Vector3(1f, 1f, 1f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 operator /(Vector3 v, float f) => new Vector3(v.x / f, v.y / f, v.z / f);
        public override string ToString() => Engine.Format(x, y, z);
    }

    /// <summary>A rotation kept as its Euler angles in degrees.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity => default;
        public static Quaternion Euler(float x, float y, float z) => Euler(new Vector3(x, y, z));
        internal static Quaternion Euler(Vector3 angles) => new Quaternion { eulerAngles = angles };
        public override string ToString() => eulerAngles.ToString();
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
    }

    // The keys that the scripts name.
    public enum KeyCode { None, A, D, W, Tab, Escape, LeftArrow, RightArrow }

    public static class Input
    {
        internal static KeyCode down, held;
        internal static bool click;
        public static bool GetKey(KeyCode key) => key != KeyCode.None && (key == held || key == down);
        public static bool GetKeyDown(KeyCode key) => key != KeyCode.None && key == down;
        /// <summary>
        /// Only button 0 can report a click, and only in a frame given click; Unity's other buttons
        /// are always false here.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && click;
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts a fixed 1/60 s, so at scale 1, sixty calls to Frame make one second of
        /// game time, and at scale 0 deltaTime is 0; Unity measures the real time between frames
        /// instead.
        /// </summary>
        public const float step = 1f / 60f;
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime => step * timeScale;
    }

    public enum CursorMode { Auto, ForceSoftware }
    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
        /// <summary>
        /// Only the texture is recorded, for Program's show: the hotspot and mode are ignored and
        /// nothing changes on screen.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => Engine.CursorTexture = texture;
    }

    public static class Application
    {
        /// <summary>
        /// Unity's player would close, but here only a flag and a log line are left, and later
        /// frames still run.
        /// </summary>
        public static void Quit()
        {
            Engine.QuitAsked = true;
            Debug.Log("Application : quitter demandé");
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print(message?.ToString());
        public static void LogWarning(object message) => Engine.Print("Avertissement : " + message);
        public static void LogError(object message) => Engine.Print("Erreur : " + message);
    }

    // Empty: Journal.cs aliases it and calls nothing of it.
    public static class Random { }

    /// <summary>
    /// Stand-in only, no part of Unity's API: the engine's scene and frame loop, driven by the start
    /// and the tests, and what it keeps for them to read (logs, cursor, scene asked for, quit).
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> toDestroy = new List<Object>();
        static GameObject over;

        public static readonly List<string> Logs = new List<string>();
        public static Texture2D CursorTexture;
        public static string LoadedScene;
        public static bool QuitAsked;
        /// <summary>The object that the mouse is moved onto; it is over it only with an enabled Collider.</summary>
        public static GameObject MouseTarget;

        public static GameObject[] Roots => objects.Where(g => g.transform.parent is null).ToArray();
        public static GameObject Find(string name) => objects.FirstOrDefault(g => g.name == name);
        public static bool KeptOnLoad(GameObject g) => g.keptOnLoad;

        /// <summary>No objects, time scale 1, default cursor, nothing loaded or quit.</summary>
        public static void NewScene()
        {
            foreach (GameObject g in objects)
                foreach (Component c in g.components)
                    g.destroyed = c.destroyed = true;
            objects.Clear();
            toDestroy.Clear();
            Logs.Clear();
            over = MouseTarget = null;
            CursorTexture = null;
            LoadedScene = null;
            QuitAsked = false;
            Time.timeScale = 1f;
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }

        /// <summary>One frame in Unity's order: mouse events, Start then Update, deferred destroys.</summary>
        public static void Frame(bool click = false, KeyCode keyDown = KeyCode.None, KeyCode keyHeld = KeyCode.None)
        {
            Input.click = click;
            Input.down = keyDown;
            Input.held = keyHeld;

            GameObject now = MouseTarget != null && MouseTarget.activeInHierarchy
                && MouseTarget.GetComponents<Collider>().Any(c => c.enabled) ? MouseTarget : null;
            if (now != over)
            {
                if (over != null)
                    SendAll(over, "OnMouseExit");
                over = now;
                if (now != null)
                    SendAll(now, "OnMouseEnter");
            }
            if (click && over != null)
                SendAll(over, "OnMouseDown");

            foreach (MonoBehaviour b in Running())
                if (!b.started && Runs(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            foreach (MonoBehaviour b in Running())
                if (b.started && Runs(b))
                    Send(b, "Update");

            while (toDestroy.Count > 0)
            {
                Object obj = toDestroy[0];
                toDestroy.RemoveAt(0);
                Remove(obj);
            }
            Input.click = false;
            Input.down = Input.held = KeyCode.None;
        }

        internal static IEnumerable<T> Active<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>());
        static MonoBehaviour[] Running() => Active<MonoBehaviour>().ToArray();
        static bool Runs(MonoBehaviour b) => b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;

        static void SendAll(GameObject g, string message)
        {
            foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>())
                if (b.enabled)
                    Send(b, message);
        }

        internal static void Awake(Component c)
        {
            if (c is MonoBehaviour b && !b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
        }

        /// <summary>Calls the message by name, private or public; an exception is logged and the frame goes on.</summary>
        internal static void Send(MonoBehaviour b, string message)
        {
            // The search walks from the behaviour's own type up to MonoBehaviour and calls the
            // first parameterless method of that name. A message returning IEnumerator is called
            // but its result is dropped, where Unity would run it as a coroutine.
            for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m == null)
                    continue;
                try
                {
                    m.Invoke(b, null);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogError($"{e.InnerException.GetType().Name} dans {b.GetType().Name}.{message} : {e.InnerException.Message}");
                }
                return;
            }
        }

        internal static void Destroy(Object obj)
        {
            if (!(obj is null) && !toDestroy.Contains(obj))
                toDestroy.Add(obj);
        }

        static void Remove(Object obj)
        {
            if (obj.destroyed)
                return;
            if (obj is GameObject g)
            {
                GameObject[] tree = g.Tree().ToArray();
                foreach (GameObject d in tree)
                    foreach (Component c in d.components.ToArray())
                        Gone(c);
                foreach (GameObject d in tree)
                    d.destroyed = true;
                g.transform.SetParent(null);
                objects.RemoveAll(tree.Contains);
            }
            else if (obj is Component c)
            {
                Gone(c);
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }

        static void Gone(Component c)
        {
            if (c is MonoBehaviour b && b.awoken)
            {
                if (b.enabled && b.gameObject.activeInHierarchy)
                    Send(b, "OnDisable");
                Send(b, "OnDestroy");
            }
            c.destroyed = true;
        }

        internal static void Print(string text)
        {
            Logs.Add(text);
            Console.WriteLine(text);
        }

        /// <summary>
        /// Values are rounded to at most two decimals with trailing zeros dropped, so 0.5 prints as
        /// 0.5 and 1/3 as 0.33; Unity's own ToString writes fixed decimals.
        /// </summary>
        internal static string Format(params float[] values) =>
            "(" + string.Join(", ", values.Select(v => v.ToString("0.##", CultureInfo.InvariantCulture))) + ")";
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On }
    public enum CullMode { Off, Front, Back }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>The scenes are engine assets: loading one records and logs its name.</summary>
    public static class SceneManager
    {
        /// <summary>
        /// Only the name is kept and logged: no scene is unloaded or loaded, so every object goes
        /// on running in later frames.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.LoadedScene = sceneName;
            Debug.Log("Scène chargée : " + sceneName);
        }
    }
}
