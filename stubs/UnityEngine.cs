// Stand-in for the Unity engine: what the scripts and the host call, a frame loop and box physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public struct Quaternion { }

    public record struct Color(float r, float g, float b);

    public enum ForceMode { Force, VelocityChange }

    public class Object
    {
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The copy is always active here, unlike Unity, where a clone of an inactive object is
            // inactive.
            var copy = new GameObject(original.tag);
            copy.transform.position = position;
            copy.transform.localScale = original.transform.localScale;
            foreach (var component in original.components.Skip(1))
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            return copy;
        }

        /// <summary>
        /// Destroy removes the object at once here, unlike Unity, which delays destruction until
        /// after the current update loop.
        /// </summary>
        public static void Destroy(GameObject obj) => Engine.scene.Remove(obj);
    }

    public class GameObject : Object
    {
        public string tag;
        public bool activeSelf = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new();

        /// <summary>
        /// The argument sets the tag here, unlike Unity, where it sets the name and the tag stays
        /// Untagged.
        /// </summary>
        public GameObject(string tag = "Untagged")
        {
            this.tag = tag;
            transform = AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>
        /// An undefined tag gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.scene.Where(o => o.activeSelf && o.tag == tag).ToArray();

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localScale = new(1, 1, 1);

        public Vector3 TransformPoint(float x, float y, float z) => position + new Vector3(x * localScale.x, y * localScale.y, z * localScale.z);
    }

    public class MonoBehaviour : Component
    {
        public bool enabled = true;
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
    }

    public record WaitForSeconds(float seconds);

    public class Camera : Component
    {
        public Color backgroundColor;
    }

    public class Material : Object
    {
        public Color color;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public record Collision(Collider collider);

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag;

        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) =>
            velocity += new Vector3(x, y, z) * (mode == ForceMode.Force ? Time.deltaTime : 1);
    }

    public static class RenderSettings
    {
        public static Color fogColor;
    }

    public static class Time
    {
        /// <summary>
        /// deltaTime is fixed at 0.02 in every message here, unlike Unity, where outside
        /// FixedUpdate it is the measured frame time.
        /// </summary>
        public const float deltaTime = 0.02f;
    }

    public static class Input
    {
        public static string held = "";
        public static bool anyKey => held != "";

        public static bool GetKey(string name) => held.Contains(name);
    }

    public static class Random
    {
        static readonly System.Random random = new();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values are held only in memory and are lost when the process ends, unlike Unity, which
        /// keeps them between runs.
        /// </summary>
        static readonly Dictionary<string, string> values = new();

        public static string GetString(string key, string defaultValue = "") => values.GetValueOrDefault(key, defaultValue);

        public static void SetString(string key, string value) => values[key] = value;
    }

    // The frame loop: the host calls Frame once a frame.
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, int frame)> routines = new();
        static HashSet<(Collider, Collider)> contacts = new();
        static int frame;

        public static void Frame()
        {
            SceneManager.Load();
            foreach (var script in Scripts().Where(s => !s.started))
            {
                script.started = true;
                Send(script, "Start");
            }
            Scripts().ForEach(s => Send(s, "FixedUpdate"));
            Physics();
            Scripts().ForEach(s => Send(s, "Update"));
            frame++;
            foreach (var due in routines.Where(r => r.frame <= frame).ToList())
            {
                routines.Remove(due);
                if (scene.Contains(due.owner.gameObject))
                {
                    Resume(due.owner, due.routine);
                }
            }
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                // A yield of null throws here, unlike Unity, where it waits one frame.
                routines.Add((owner, routine, frame + (int)MathF.Round((routine.Current as WaitForSeconds).seconds / Time.deltaTime)));
            }
        }

        static List<T> Active<T>() => scene.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToList();

        static List<MonoBehaviour> Scripts() => Active<MonoBehaviour>().FindAll(s => s.enabled);

        // Messages are the scripts' own private methods, found by name.
        static void Send(Component target, string message, params object[] args) =>
            target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(target, args);

        static bool Touch(Collider a, Collider b)
        {
            Vector3 p = a.transform.position, q = b.transform.position, s = a.transform.localScale, t = b.transform.localScale;
            return Math.Abs(p.x - q.x) <= (s.x + t.x) / 2 && Math.Abs(p.y - q.y) <= (s.y + t.y) / 2 && Math.Abs(p.z - q.z) <= (s.z + t.z) / 2;
        }

        // Bodies fall unless they touch a solid box; boxes that begin to touch are told once.
        static void Physics()
        {
            var boxes = Active<Collider>();
            foreach (var body in Active<Rigidbody>())
            {
                var box = body.GetComponent<Collider>();
                if (!boxes.Any(b => b != box && !b.isTrigger && Touch(box, b)))
                {
                    body.velocity.y -= 9.81f * Time.deltaTime;
                }
                body.velocity *= 1 - body.drag * Time.deltaTime;
                box.transform.position += body.velocity * Time.deltaTime;
            }
            var touching = new HashSet<(Collider, Collider)>();
            foreach (var a in boxes)
            {
                foreach (var b in boxes.SkipWhile(b => b != a).Skip(1).Where(b => Touch(a, b)))
                {
                    touching.Add((a, b));
                    // Boxes are told of contact even when neither has a Rigidbody here, unlike
                    // Unity, which needs one on at least one side.
                    if (!contacts.Contains((a, b)))
                    {
                        Meet(a, b, a.isTrigger || b.isTrigger);
                        Meet(b, a, a.isTrigger || b.isTrigger);
                    }
                }
            }
            contacts = touching;
        }

        static void Meet(Collider self, Collider other, bool trigger)
        {
            foreach (var script in self.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Send(script, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? other : new Collision(other));
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public record struct Scene(string name);

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new();
        static string active, pending;

        public static void Register(string name, Action build) => builders[name] = build;

        public static void LoadScene(string name) => pending = name;

        public static Scene GetActiveScene() => new Scene(active);

        // A pending load replaces every object with a fresh build.
        internal static void Load()
        {
            if (pending != null)
            {
                (active, pending) = (pending, null);
                Engine.scene.Clear();
                builders[active]();
            }
        }
    }
}
