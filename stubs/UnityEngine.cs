// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): only the
// members that the game's scripts call, and Engine, which does the host's part of running them
// (scenes, frames, messages, coroutines). No rendering, physics or sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Builders of the scenes by build index, registered by the host program.</summary>
        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        public static bool Running = true;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(GameObject obj, float at)> doomed = new List<(GameObject, float)>();
        static readonly List<Routine> routines = new List<Routine>();
        static bool loading;
        static int frame, pendingScene;
        static AsyncOperation pending;

        class Routine { public MonoBehaviour owner; public IEnumerator body; public int frame; public float time; }

        /// <summary>Destroys the current scene's objects, builds the scene and wakes it.</summary>
        public static void Load(int scene)
        {
            foreach (var g in objects.ToList()) g.Kill();
            routines.Clear();
            doomed.Clear();
            pending = null;
            Running = true;
            loading = true;
            Scenes[scene]();
            loading = false;
            Application.loadedLevel = scene;
            foreach (var g in objects.ToArray()) Wake(g);
        }

        internal static AsyncOperation LoadAsync(int scene)
        {
            pendingScene = scene;
            // Progress jumps to 0.9 at once and the scene loads on the next frame, unlike Unity,
            // where progress rises while the scene loads.
            return pending = new AsyncOperation { progress = 0.9f };
        }

        public static void Frame(float step = 0.02f)
        {
            if (!Running) return;
            frame++;
            // Every frame advances a fixed 0.02 s scaled by timeScale, unlike Unity, where
            // deltaTime follows the real frame duration.
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            if (pending != null)
            {
                var op = pending;
                pending = null;
                Load(pendingScene);
                op.progress = 1;
                op.isDone = true;
            }
            foreach (var d in doomed.Where(d => Time.time >= d.at).ToList())
            {
                doomed.Remove(d);
                d.obj.Kill();
            }
            var live = objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            bool On(MonoBehaviour b) => b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;
            foreach (var b in live.Where(b => On(b) && !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in live.Where(On)) Call(b, "Update");
            foreach (var r in routines.ToList())
            {
                // Coroutines stop here only when their owner is destroyed; in Unity they also stop
                // when the owner's GameObject is deactivated.
                if (r.owner.destroyed) routines.Remove(r);
                else if (r.body.Current is WaitForSeconds w ? Time.time >= r.time + w.seconds
                    : r.body.Current is AsyncOperation op ? op.isDone : frame > r.frame)
                {
                    routines.Remove(r);
                    Step(r);
                }
            }
            foreach (var b in live.Where(On)) Call(b, "LateUpdate");
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        internal static void Run(MonoBehaviour owner, IEnumerator body) => Step(new Routine { owner = owner, body = body });

        static void Step(Routine r)
        {
            if (r.owner.destroyed || !r.body.MoveNext()) return;
            r.frame = frame;
            r.time = Time.time;
            routines.Add(r);
        }

        internal static void Wake(GameObject g)
        {
            if (loading || !g.activeInHierarchy) return;
            foreach (var b in g.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            foreach (var c in g.transform.children.ToList()) Wake(c.gameObject);
        }

        /// <summary>Calls a script's method by name, private or public, as the engine does.</summary>
        internal static void Call(MonoBehaviour b, string name, params object[] args)
        {
            var m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null || b.destroyed) return;
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(e.InnerException); }
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;
        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        public static GameObject Instantiate(GameObject original)
        {
            // Only the object's own components are copied, shallowly, unlike Unity's Instantiate,
            // which also clones the children and points references inside the copied hierarchy at
            // the copies.
            var copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            foreach (var c in original.components.Where(c => !(c is Transform)))
            {
                var clone = c.Clone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour m) m.awoken = m.started = false;
                copy.components.Add(clone);
            }
            Engine.Wake(copy);
            return copy;
        }

        /// <summary>
        /// This stub takes only a GameObject and never calls OnDestroy, which Unity calls on each
        /// script of a destroyed object.
        /// </summary>
        public static void Destroy(GameObject obj, float t = 0) => Engine.doomed.Add((obj, Time.time + t));
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour) Engine.Wake(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Only Awake runs here, once per script. Unity also calls OnEnable each time an object
        /// becomes active and OnDisable when it goes inactive, which this stub never does.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value) Engine.Wake(this);
        }

        public void SendMessage(string methodName, object value = null)
        {
            // A message with no receiving method is silently dropped here, where Unity by default
            // logs an error.
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, methodName, value);
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        internal void Kill()
        {
            destroyed = true;
            foreach (var c in components) c.destroyed = true;
            foreach (var c in transform.children.ToList()) c.gameObject.Kill();
            transform.SetParent(null);
            Engine.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal Component Clone() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
    }

    public enum Space { World }

    public class Transform : Component
    {
        /// <summary>
        /// There is one stored position, not relative to the parent, so moving a parent leaves its
        /// children in place, unlike Unity, where children follow.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 eulerAngles => rotation.eulerAngles;
        public Transform GetChild(int index) => children[index];
        public int childCount => children.Count;

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        public void Translate(Vector3 v, Space relativeTo) => position = position + v;

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Transform target)
        {
            var f = (target.position - position).normalized;
            rotation = Quaternion.Euler(-MathF.Asin(f.y) * Mathf.Rad2Deg, MathF.Atan2(f.x, f.z) * Mathf.Rad2Deg, 0);
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        /// <summary>
        /// A zero vector gives NaN components here, whereas Unity's normalized returns the zero
        /// vector.
        /// </summary>
        public Vector3 normalized => this * (1 / magnitude);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        internal static Vector3 Rotate(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            var t = Cross(u, v) * 2;
            return v + t * q.w + Cross(u, t);
        }

        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    /// <summary>Unity's rotations: Euler angles in degrees applied z, then x, then y.</summary>
    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            var n = axis.normalized;
            float h = angle * Mathf.Deg2Rad / 2, s = MathF.Sin(h);
            return new Quaternion(n.x * s, n.y * s, n.z * s, MathF.Cos(h));
        }

        public static Quaternion Euler(float x, float y, float z) =>
            AngleAxis(y, Vector3.up) * AngleAxis(x, new Vector3(1, 0, 0)) * AngleAxis(z, Vector3.forward);

        public Vector3 eulerAngles
        {
            get
            {
                float r12 = 2 * (y * z - w * x);
                if (MathF.Abs(r12) > 0.99999f)
                    return Degrees(-MathF.Sign(r12) * MathF.PI / 2, MathF.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z)), 0);
                return Degrees(MathF.Asin(-r12), MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y)),
                    MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z)));
            }
        }

        static Vector3 Degrees(float x, float y, float z) =>
            new Vector3(Mathf.Repeat(x * Mathf.Rad2Deg, 360), Mathf.Repeat(y * Mathf.Rad2Deg, 360), Mathf.Repeat(z * Mathf.Rad2Deg, 360));

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v) => Vector3.Rotate(q, v);
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;
        public static float Clamp01(float v) => v < 0 ? 0 : v > 1 ? 1 : v;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float Repeat(float t, float length) => t - MathF.Floor(t / length) * length;
        public static int CeilToInt(float f) => (int)MathF.Ceiling(f);

        public static float LerpAngle(float a, float b, float t)
        {
            float delta = Repeat(b - a, 360);
            return a + (delta > 180 ? delta - 360 : delta) * Clamp01(t);
        }
    }

    public static class Time
    {
        public static float timeScale = 1, deltaTime, time;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Preferences live only in memory, so each run starts as a fresh install, unlike Unity,
        /// which saves them between runs.
        /// </summary>
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key) => prefs.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static float GetFloat(string key) => prefs.TryGetValue(key, out var v) && v is float f ? f : 0;
        public static string GetString(string key) => prefs.TryGetValue(key, out var v) && v is string s ? s : "";
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static AsyncOperation LoadLevelAsync(int index) => Engine.LoadAsync(index);
        public static void Quit() => Engine.Running = false;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : default;
    }

    public class PhysicMaterial : Object { }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true once set, unlike Unity, where it turns false when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
    }

    public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
    }

    public class Collider : Component
    {
        public PhysicMaterial material;
    }

    public class TerrainCollider : Collider { }

    public class WheelCollider : Collider
    {
        public float suspensionDistance = 0.3f;
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class SpaceAttribute : Attribute { }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public float fillAmount = 1;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Engine.LoadAsync(sceneBuildIndex);
    }
}
