// Stand-in for the Unity engine (UnityEngine), which can't be had here: a plain object model with
// only the members that the game's scripts call. No rendering, audio or input; the frame loop and
// scene loading that Unity's player does are in EngineHost.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in Unity, a destroyed object compares equal to null.
        static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject can be copied here, and the position and rotation are ignored.
            // Unity's Instantiate copies any Object and places the copy at the given pose.
            GameObject copy = ((GameObject)original).Clone();
            EngineHost.Wake(copy);
            return copy;
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => EngineHost.destroyQueue.Add((GameObject)obj);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        /// <summary>Sees only objects active in the hierarchy, in hierarchy order.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            EngineHost.ActiveObjects().SelectMany(go => go.components.OfType<T>()).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        /// <summary>Creates a root object of the loaded scene, with its RectTransform.</summary>
        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, while Unity gives a new GameObject a plain
            // Transform.
            AddComponent<RectTransform>();
            EngineHost.roots.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            EngineHost.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake is called here until EngineHost.Wake runs for the object, while Unity calls
            // Awake at once when a component is added to an active object.
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// Inactive children are searched too, unlike Unity, whose GetComponentInChildren without
        /// includeInactive returns only components on active objects.
        /// </summary>
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>The object and its whole subtree, depth first in child order, active or not.</summary>
        public T[] GetComponentsInChildren<T>() => SelfAndDescendants().SelectMany(go => go.components.OfType<T>()).ToArray();

        internal IEnumerable<GameObject> SelfAndDescendants() =>
            new[] { this }.Concat(transform.children.ToList().SelectMany(child => child.gameObject.SelfAndDescendants()));

        internal GameObject Clone()
        {
            // The copy keeps the original's name, where Unity appends "(Clone)".
            GameObject copy = new GameObject(name) { active = active };
            foreach (Component component in components.Skip(1))
            {
                // A shallow copy: fields still point at the original's objects and components,
                // while Unity redirects references within the copied hierarchy to their copies.
                Component clone = component.Copy();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (Transform child in transform.children)
                child.gameObject.Clone().transform.SetParent(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (this.parent is null) EngineHost.roots.Remove(gameObject); else this.parent.children.Remove(this);
            this.parent = parent;
            if (parent is null) EngineHost.roots.Add(gameObject); else parent.children.Add(this);
        }
    }

    public class RectTransform : Transform { }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<Coroutine> coroutines;

        /// <summary>Runs the body up to its first yield at once.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(routine);
            (coroutines ??= new List<Coroutine>()).Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        public void StopAllCoroutines() => coroutines?.Clear();

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.awoken = copy.started = false;
            copy.coroutines = null;
            return copy;
        }
    }

    public sealed class Coroutine
    {
        readonly IEnumerator routine;
        internal double resumeAt;
        internal int frame;
        internal bool done;

        internal Coroutine(IEnumerator routine) { this.routine = routine; }

        internal void Advance()
        {
            done = !routine.MoveNext();
            resumeAt = EngineHost.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0);
            frame = EngineHost.frame;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class GUISkin : Object { }

    /// <summary>Plays nothing.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public void PlayDelayed(float delay) { }
        public void PlayOneShot(AudioClip clip) { }
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color red => new Color(1, 0, 0, 1);
        public static Color white => new Color(1, 1, 1, 1);
    }

    public record struct Vector3(float x, float y, float z);

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>min..max-1; min when max &lt;= min.</summary>
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        static string path = Path.Combine(Path.GetTempPath(), "unity-standin");

        /// <summary>A folder that exists; the host sets it.</summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(path); return path; }
            set { path = value; }
        }
    }

    /// <summary>Ints and strings in memory; Save writes them to a file in persistentDataPath, which a new run reads.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        internal static string loadedFrom;

        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Values
        {
            get
            {
                if (loadedFrom != File)
                {
                    loadedFrom = File;
                    values = !System.IO.File.Exists(File) ? new Dictionary<string, object>()
                        : JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(File)).ToDictionary(
                            pair => pair.Key, pair => pair.Value.ValueKind == JsonValueKind.Number ? (object)pair.Value.GetInt32() : pair.Value.GetString());
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out object value) && value is int number ? number : defaultValue;
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out object value) && value is string text ? text : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteAll() => Values.Clear();
        public static void Save() => System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Values));
    }
}
