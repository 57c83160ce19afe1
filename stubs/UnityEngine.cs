// Stand-in for the Unity engine: only what the scripts and the host call; Engine.Frame runs a frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable 660, 661
namespace UnityEngine
{
    public class Object
    {
        internal virtual bool gone => false;

        public static bool operator ==(Object a, Object b) => a is null || a.gone ? b is null || b.gone : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.tag);
            copy.transform.position = position;
            foreach (var c in original.components)
            {
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            return copy;
        }

        /// <summary>
        /// Only a GameObject can be destroyed here, and a component throws InvalidCastException;
        /// Unity also accepts components.
        /// </summary>
        public static void Destroy(Object obj, float t = 0) => Engine.pending.Add(((GameObject)obj, Time.time + t));
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal override bool gone => gameObject.destroyed;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Repeat(this, methodName, repeatRate) { due = Time.time + time });

        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(r => r.target == this && r.method == methodName);
    }

    record Repeat(MonoBehaviour target, string method, float rate)
    {
        public float due;
    }

    public class GameObject : Object
    {
        public string tag;
        public Transform transform;
        public bool activeSelf { get; private set; } = true;
        internal bool destroyed;
        internal readonly List<Component> components = new();
        internal override bool gone => destroyed;

        /// <summary>
        /// The string becomes the tag here; in Unity it is the object's name and the tag starts as
        /// Untagged.
        /// </summary>
        public GameObject(string tag = "Untagged", bool prefab = false)
        {
            this.tag = tag;
            transform = new Transform { gameObject = this };
            if (!prefab)
            {
                Engine.scene.Add(this);
            }
        }

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        /// <summary>
        /// A tag that is not defined gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.scene.Where(o => o.activeSelf && o.tag == tag).ToArray();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 up => new Vector3(0, 1);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) => (this.x, this.y) = (x, y);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0) => (this.x, this.y, this.z) = (x, y, z);

        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 0.02 seconds here, while Unity measures each frame's real
        /// length.
        /// </summary>
        public static float deltaTime => 0.02f;
        internal static float time;
    }

    public static class Input
    {
        internal static bool tap;

        public static bool GetMouseButtonDown(int button) => tap && button == 0;
    }

    public static class Random
    {
        public static float Range(float min, float max) => min + (float)System.Random.Shared.NextDouble() * (max - min);
        public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new();

        public static bool HasKey(string key) => values.ContainsKey(key);
        /// <summary>
        /// Values live only in memory for this process, unlike Unity, which saves them to disk.
        /// </summary>
        public static int GetInt(string key) => values.GetValueOrDefault(key);
        public static void SetInt(string key, int value) => values[key] = value;
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }

    // Moves up and down only.
    public class Rigidbody2D : Component
    {
        public float gravityScale = 1;
        internal float velocity;

        public void AddForce(Vector2 force) => velocity += force.y * Time.deltaTime;
    }

    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool mute;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// No sound is made and isPlaying never turns false again, unlike Unity, where it ends with
        /// the clip.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public static class Engine
    {
        internal static readonly List<GameObject> scene = new();
        internal static readonly List<(GameObject target, float due)> pending = new();
        internal static readonly List<Repeat> invokes = new();
        static HashSet<(Collider2D, Collider2D)> touching = new();

        public static void Frame(bool tap = false)
        {
            Input.tap = tap;
            Time.time += Time.deltaTime;
            var behaviours = All<MonoBehaviour>();
            foreach (var b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in behaviours)
            {
                Call(b, "Update");
            }
            invokes.RemoveAll(r => r.target == null);
            foreach (var r in invokes.Where(r => r.due <= Time.time).ToList())
            {
                r.due += r.rate;
                Call(r.target, r.method);
            }
            foreach (var body in All<Rigidbody2D>())
            {
                body.velocity -= 9.81f * body.gravityScale * Time.deltaTime;
                body.transform.position.y += body.velocity * Time.deltaTime;
            }
            var colliders = All<Collider2D>();
            // Any two overlapping colliders raise OnTriggerEnter2D here, with no trigger flag or
            // Rigidbody2D needed as in Unity.
            var now = (from a in colliders from b in colliders where a != b && Overlap(a, b) select (a, b)).ToHashSet();
            foreach (var (a, b) in now.Except(touching))
            {
                foreach (var s in a.gameObject.components.OfType<MonoBehaviour>())
                {
                    Call(s, "OnTriggerEnter2D", b);
                }
            }
            touching = now;
            foreach (var d in pending.Where(d => d.due <= Time.time).ToList())
            {
                d.target.destroyed = true;
                scene.Remove(d.target);
                pending.Remove(d);
            }
        }

        static List<T> All<T>() => scene.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToList();

        static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector3 p = a.transform.position, q = b.transform.position;
            return Math.Abs(p.x - q.x) * 2 < a.size.x + b.size.x && Math.Abs(p.y - q.y) * 2 < a.size.y + b.size.y;
        }

        static void Call(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new();
        static Scene active;

        public static void Register(string name, Action build) => scenes[name] = build;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string name)
        {
            // The new scene is built at once here; Unity finishes a LoadScene in the next frame.
            Engine.scene.ForEach(o => o.destroyed = true);
            Engine.scene.Clear();
            active.name = name;
            scenes[name]();
        }
    }
}
