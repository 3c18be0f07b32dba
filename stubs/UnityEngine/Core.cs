// Plain stand-in for the Unity engine: objects, components, the scene and its frame loop, time,
// input and the small services the scripts call. No rendering and no window; the host (example/)
// builds the scenes, sets the input and calls Engine.Frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        public string name;

        /// <summary>Copies the whole hierarchy with every field of every component; references inside
        /// the copy point into the copy, others stay as they were. The copy is in the scene, not started.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Copy(original, null, map);
            foreach (Component c in map.Values.OfType<Component>())
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is object v && map.TryGetValue(v, out object mapped))
                            f.SetValue(c, mapped);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.SetParent(parent);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localAngle = source.transform.localAngle;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                var n = (Component)c.MemberwiseClone();
                go.components.Add(n);
                map[c] = n;
            }
            for (int i = 0; i < source.transform.childCount; i++)
                Copy(source.transform.GetChild(i).gameObject, go.transform, map);
            return go;
        }

        /// <summary>Removes the object at the end of the frame, or once t seconds of game time passed.</summary>
        public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add(((GameObject)obj, Time.time + t));
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        /// <summary>Set by the host: this object and its children are a prefab, outside the scene.</summary>
        public bool isPrefab;
        internal bool destroyed;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool active => activeSelf;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool live => !destroyed && activeInHierarchy && !transform.root.gameObject.isPrefab;
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            components.Add(c);
            c.gameObject = this;
            return c;
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.live && o.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.live && o.tag == tag).ToArray();

        /// <summary>Calls the method of that name, private ones too, on each script of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                b.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Calls the named method after delay, then every rate seconds, also while inactive.</summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Engine.Repeat { target = this, method = methodName, next = Time.time + time, rate = repeatRate });

        internal void Call(string methodName, object value = null)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }

    /// <summary>Parent and children in order; a world position made from the parent's position and
    /// rotation; a rotation about z only.</summary>
    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public float localAngle;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent { get; private set; }
        public Transform root => parent == null ? this : parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        float angle => localAngle + (parent == null ? 0 : parent.angle);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Rotate(localPosition, parent.angle);
            set => localPosition = parent == null ? value : Rotate(value - parent.position, -parent.angle);
        }

        public Vector3 eulerAngles
        {
            get => new Vector3(0, 0, angle);
            set => localAngle = value.z - (parent == null ? 0 : parent.angle);
        }

        public Quaternion rotation
        {
            get => new Quaternion { z = angle };
            set => eulerAngles = new Vector3(0, 0, value.z);
        }

        public Vector3 up
        {
            get => Rotate(new Vector3(0, 1, 0), angle);
            set => eulerAngles = new Vector3(0, 0, (float)(Math.Atan2(-value.x, value.y) * 180 / Math.PI));
        }

        public void Translate(float x, float y, float z) => position += Rotate(new Vector3(x, y, z), angle);

        static Vector3 Rotate(Vector3 v, float degrees)
        {
            double r = degrees * Math.PI / 180;
            float c = (float)Math.Cos(r), s = (float)Math.Sin(r);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }
    }

    /// <summary>The host's side of the engine: the scene's objects and one call a frame.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(GameObject target, float due)> destroys = new List<(GameObject, float)>();
        internal static readonly List<Repeat> invokes = new List<Repeat>();

        internal class Repeat
        {
            public MonoBehaviour target;
            public string method;
            public float next, rate;
        }

        /// <summary>Runs one frame of the given length: Start, then (unless time is frozen) FixedUpdate
        /// and a physics step, Update, LateUpdate, due invokes, due Destroys and a pending scene load.</summary>
        public static void Frame(float seconds)
        {
            Time.deltaTime = Time.fixedDeltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> scripts = objects.Where(o => o.live).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour s in scripts.Where(s => !s.started && s.enabled && s.gameObject.live))
            {
                s.started = true;
                s.Call("Start");
            }
            if (Time.timeScale != 0)
            {
                Each(scripts, "FixedUpdate");
                Physics2D.Step();
            }
            Each(scripts, "Update");
            Each(scripts, "LateUpdate");
            foreach (Repeat r in invokes.ToList())
                for (; r.next <= Time.time && !r.target.gameObject.destroyed; r.next += r.rate)
                    r.target.Call(r.method);
            foreach (var d in destroys.Where(d => d.due <= Time.time).ToList())
            {
                destroys.Remove(d);
                Remove(d.target);
            }
            Input.down.Clear();
            if (SceneManager.pending != null)
                SceneManager.Load(SceneManager.pending);
        }

        static void Each(List<MonoBehaviour> scripts, string method)
        {
            foreach (MonoBehaviour s in scripts)
                if (s.started && s.enabled && s.gameObject.live)
                    s.Call(method);
        }

        internal static void Remove(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            while (go.transform.childCount > 0)
                Remove(go.transform.GetChild(0).gameObject);
            go.transform.SetParent(null);
        }
    }

    public static class Time
    {
        public static float timeScale = 1, deltaTime, fixedDeltaTime, time;
    }

    /// <summary>The host sets the held keys, the keys pressed this frame, the mouse and its left button.</summary>
    public static class Input
    {
        public static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>();
        public static Vector3 mousePosition;
        public static bool mouseHeld;

        public static bool GetKeyDown(string name) => down.Contains(name);
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);

        public static float GetAxisRaw(string axisName) => axisName == "Horizontal"
            ? Held("d", "right") - Held("a", "left")
            : Held("w", "up") - Held("s", "down");

        static int Held(string key, string arrow) => held.Contains(key) || held.Contains(arrow) ? 1 : 0;
    }

    /// <summary>Screen units are world units.</summary>
    public class Camera
    {
        public static Camera main = new Camera();
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public static class Random
    {
        static System.Random rolls = new System.Random();
        public static void InitState(int seed) => rolls = new System.Random(seed);
        /// <summary>A whole draw taken modulo the span, so that rolls over other spans from one seed differ.</summary>
        public static int Range(int minInclusive, int maxExclusive) => minInclusive + rolls.Next() % (maxExclusive - minInclusive);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>An object of that name when a file of that name lies in the Resources folder beside the
    /// program, else null.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object, new() =>
            Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*").Length > 0 ? new T { name = path } : null;
    }

    /// <summary>Kept for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public static float GetFloat(string key, float defaultValue) => values.TryGetValue(key, out float v) ? v : defaultValue;
        public static void SetFloat(string key, float value) => values[key] = value;
    }

    public static class Application
    {
        /// <summary>Read by the host, which ends its loop.</summary>
        public static bool hasQuit;
        public static void Quit() => hasQuit = true;
    }
}
