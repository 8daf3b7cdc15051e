// Stand-in for the Unity engine (UnityEngine), written from what the game's scripts call. It keeps a
// scene of GameObjects that the host steps at fixed 0.02 s steps: script messages, timers, rigidbody
// velocities and sphere collisions. It draws and plays nothing; Engine is the host's side of it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum ForceMode { Force, Impulse }
    public enum Space { World, Self }

    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    public class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }

    public struct Quaternion { public static Quaternion identity => new Quaternion(); }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => MathF.Sqrt(sqrMagnitude);
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3();
        public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug
    {
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public static class Time
    {
        internal static double clock, unscaledClock;
        public static float timeScale = 1, fixedDeltaTime = 0.02f;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static bool HasKey(string key) => ints.ContainsKey(key);
        public static int GetInt(string key) => ints.GetValueOrDefault(key);
        public static void SetInt(string key, int value) => ints[key] = value;
        /// <summary>
        /// Does nothing here: values live only in this process's memory, whereas Unity writes them
        /// to disk.
        /// </summary>
        public static void Save() { }
        public static void DeleteAll() => ints.Clear();
    }

    public static class Application
    {
        /// <summary>The host's builder for each level index; loading a level runs it on an emptied scene.</summary>
        public static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
        public static int loadedLevel { get; private set; }
        public static event Action quitting;

        public static void LoadLevel(int index)
        {
            foreach (GameObject go in Engine.objects.ToArray()) go.Remove();
            Engine.timers.Clear();
            loadedLevel = index;
            levels[index]();
        }

        /// <summary>
        /// Loads at once and returns nothing, unlike Unity, which returns an AsyncOperation and
        /// finishes the load later.
        /// </summary>
        public static void LoadLevelAsync(int index) => LoadLevel(index);
        public static void Quit() => quitting?.Invoke();
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static Object Load(string path) => assets.GetValueOrDefault(path);

        /// <summary>For the host: registers an asset; a GameObject registered here is a prefab, no part of the scene.</summary>
        public static void Add(string path, Object asset)
        {
            assets[path] = asset;
            Engine.objects.Remove(asset as GameObject);
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = (GameObject)original;
            GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            copy.transform.position = position;
            // Copies each component except the Transform as a shallow memberwise clone and copies
            // no child objects, unlike Unity, which clones the whole hierarchy.
            foreach (Component c in source.GetComponents<Component>().Skip(1)) copy.Attach((Component)c.MemberwiseClone());
            return copy;
        }

        public static void Destroy(Object obj) => Destroy(obj, 0);

        /// <summary>As in the engine, the object goes only at the end of the step, even with no delay.</summary>
        public static void Destroy(Object obj, float t) => Engine.timers.Add(new Engine.Timer { at = Time.clock + t, destroy = obj });

        internal void Remove()
        {
            destroyed = true;
            if (this is GameObject go)
            {
                Engine.objects.Remove(go);
                foreach (Component c in go.GetComponents<Component>()) c.destroyed = true;
                foreach (Transform child in go.transform.children.ToArray()) child.gameObject.Remove();
            }
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform = new Transform();
        readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            Attach(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only sets the flag; no OnEnable or OnDisable is sent, as Unity would send.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            (c as MonoBehaviour)?.Call("Awake");
            return c;
        }

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponent<T>() where T : class => GetComponents<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : class =>
            GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        /// <summary>Calls the method, public or private, on every script of this object.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (MonoBehaviour script in GetComponents<MonoBehaviour>()) received |= script.Call(methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Console.Error.WriteLine($"SendMessage {methodName} has no receiver on {name}!");
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
    }

    public class Transform : Component
    {
        Vector3 localPosition;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 forward = Vector3.forward;

        public Vector3 position
        {
            get => localPosition;
            set
            {
                foreach (Transform child in children) child.position += value - localPosition;
                localPosition = value;
            }
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform root => parent == null ? this : parent.root;

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = (worldPosition - position).normalized;
            if (direction.sqrMagnitude > 0) forward = direction;
        }

        public void Translate(Vector3 translation, Space relativeTo) => position += relativeTo == Space.World ? translation
            : new Vector3(forward.z, 0, -forward.x) * translation.x + new Vector3(0, translation.y, 0) + forward * translation.z;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public static void print(object message) => Console.WriteLine(message);

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.timers.Add(new Engine.Timer { at = Time.clock + time, repeat = repeatRate, owner = this, method = methodName });

        public bool IsInvoking(string methodName) => Engine.timers.Any(t => t.owner == this && t.method == methodName);
        public void CancelInvoke(string methodName) => Engine.timers.RemoveAll(t => t.owner == this && t.method == methodName);

        internal bool Call(string methodName, object value = null)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return false;
            ParameterInfo[] parameters = method.GetParameters();
            if (value is IConvertible && parameters.Length == 1) value = Convert.ChangeType(value, parameters[0].ParameterType);
            method.Invoke(this, parameters.Length == 0 ? null : new[] { value });
            return true;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float drag;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += Change(force, mode);
        /// <summary>
        /// The position is ignored and no torque results, unlike Unity.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) => AddForce(force, mode);
        /// <summary>
        /// Angular velocity is stored but never turns the body in a step, unlike Unity, where it
        /// spins the body.
        /// </summary>
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => angularVelocity += Change(torque, mode);
        Vector3 Change(Vector3 force, ForceMode mode) => force * (mode == ForceMode.Impulse ? 1 : Time.fixedDeltaTime);
    }

    /// <summary>A sphere around its object's position.</summary>
    public class Collider : Component
    {
        public float radius = 0.5f;
        internal bool seen;
    }

    public struct ContactPoint { public Vector3 point; }

    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts;
    }

    public static class Physics
    {
        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Engine.Active<Collider>().Where(c => (c.transform.position - position).magnitude <= radius + c.radius).ToArray();
    }

    public class AudioClip : Object { public float length = 1; }

    public class AudioSource : Component
    {
        float sourceVolume = 1;
        double playedAt;
        bool playing;
        public AudioClip clip;
        /// <summary>
        /// playOnAwake is never acted on: a source plays only after Play, whereas Unity starts a
        /// source that has a clip on awake.
        /// </summary>
        public bool loop, playOnAwake = true;
        public float volume { get => sourceVolume; set => sourceVolume = Math.Clamp(value, 0, 1); }
        public float time => isPlaying ? (float)(Time.unscaledClock - playedAt) : 0;
        public bool isPlaying => playing && (loop || Time.unscaledClock - playedAt < (clip?.length ?? 0));

        public void Play()
        {
            playing = true;
            playedAt = Time.unscaledClock;
        }
    }

    public class Animation : Component
    {
        string playing;
        public void Stop() => playing = null;
        public void CrossFade(string animation) => playing = animation;
        public bool IsPlaying(string name) => playing == name;
    }

    /// <summary>Not in Unity: the host's side of the stand-in, the scene and its fixed step.</summary>
    public static class Engine
    {
        internal class Timer
        {
            public double at;
            public float repeat;
            public MonoBehaviour owner;
            public string method;
            public Object destroy;
        }

        internal static readonly List<Timer> timers = new List<Timer>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static T[] Active<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToArray();

        /// <summary>One fixed step: Start of new scripts, then, unless time stands still, FixedUpdate,
        /// movement and collisions, then due Invokes and Destroys.</summary>
        public static void Step()
        {
            MonoBehaviour[] fresh;
            while ((fresh = Active<MonoBehaviour>().Where(s => !s.started).ToArray()).Length > 0)
                foreach (MonoBehaviour script in fresh)
                {
                    script.started = true;
                    script.Call("Start");
                }
            Time.unscaledClock += Time.fixedDeltaTime;
            if (Time.timeScale != 0)
            {
                Time.clock += Time.fixedDeltaTime;
                foreach (MonoBehaviour script in Active<MonoBehaviour>()) script.Call("FixedUpdate");
                foreach (Rigidbody body in Active<Rigidbody>())
                {
                    body.transform.position += body.velocity * Time.fixedDeltaTime;
                    body.velocity *= Math.Max(0, 1 - body.drag * Time.fixedDeltaTime);
                }
                Collide();
            }
            foreach (Timer timer in timers.Where(t => t.at <= Time.clock + 1e-6).ToArray())
            {
                if (timer.repeat > 0 && timer.owner) timer.at += timer.repeat;
                else timers.Remove(timer);
                if (timer.destroy != null) timer.destroy.Remove();
                else if (timer.owner) timer.owner.Call(timer.method);
            }
        }

        /// <summary>Two colliders under different roots that start to overlap each get OnCollisionEnter;
        /// a pair already overlapping when one of them appears waits until they part.</summary>
        static void Collide()
        {
            Collider[] colliders = Active<Collider>();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider)> hits = new List<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.transform.root == b.transform.root || (a.transform.position - b.transform.position).magnitude > a.radius + b.radius) continue;
                    now.Add((a, b));
                    if (a.seen && b.seen && !touching.Contains((a, b))) hits.Add((a, b));
                }
            touching = now;
            foreach (Collider c in colliders) c.seen = true;
            foreach ((Collider a, Collider b) in hits)
            {
                Vector3 point = a.transform.position + (b.transform.position - a.transform.position) * (a.radius / (a.radius + b.radius));
                Hit(a, b, point);
                Hit(b, a, point);
            }
        }

        static void Hit(Collider self, Collider other, Vector3 point) =>
            self.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = other.gameObject, contacts = new[] { new ContactPoint { point = point } } }, SendMessageOptions.DontRequireReceiver);
    }
}
