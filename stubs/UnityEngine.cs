// Stand-in for the Unity engine (UnityEngine), which is not on this machine and is not rebuilt:
// plain objects, components, the lifecycle calls, colours, random numbers and an in-memory
// PlayerPrefs, as far as the game's scripts use them. No rendering, physics, audio or art.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        /// <summary>
        /// In this stub, destruction happens at once, including OnDisable; Unity delays Destroy
        /// until the end of the current frame.
        /// </summary>
        public static void Destroy(Object target)
        {
            if (target is GameObject gameObject)
            {
                gameObject.DestroyTree();
            }
            target.destroyed = true;
        }

        // As in Unity, a destroyed object compares equal to null.
        private static bool Alive(Object target)
        {
            return !ReferenceEquals(target, null) && !target.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (!Alive(a) || !Alive(b))
            {
                return Alive(a) == Alive(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object target && this == target;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();

        private readonly List<Component> components = new List<Component>();
        private bool isActive = true;

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.owner = this;
            components.Add(transform);
            roots.Add(this);
        }

        public bool activeSelf { get { return isActive; } }

        public bool activeInHierarchy
        {
            get { return isActive && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (isActive != value)
            {
                isActive = value;
                SyncTree();
            }
        }

        // Runs Awake, OnEnable and OnDisable wherever the change of activity calls for them.
        internal void SyncTree()
        {
            foreach (Component component in components.ToArray())
            {
                if (component is Behaviour behaviour)
                {
                    behaviour.Sync();
                }
            }
            foreach (Transform child in transform)
            {
                child.gameObject.SyncTree();
            }
        }

        internal void DestroyTree()
        {
            foreach (Transform child in transform)
            {
                child.gameObject.DestroyTree();
            }
            destroyed = true;
            foreach (Component component in components)
            {
                component.destroyed = true;
                // A destroyed behaviour gets OnDisable through Sync, but this stub never calls
                // OnDestroy, which Unity does.
                if (component is Behaviour behaviour)
                {
                    behaviour.Sync();
                }
            }
            transform.SetParent(null);
            roots.Remove(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.owner = this;
            components.Add(component);
            if (component is Behaviour behaviour)
            {
                behaviour.Sync();
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            if (found != null)
            {
                return found;
            }
            foreach (Transform child in transform)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        internal void CollectBehaviours(List<Behaviour> list)
        {
            foreach (Component component in components)
            {
                if (component is Behaviour behaviour)
                {
                    list.Add(behaviour);
                }
            }
            foreach (Transform child in transform)
            {
                child.gameObject.CollectBehaviours(list);
            }
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }
    }

    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        // A direct child by name, as Unity's Find does for a name without a path.
        public Transform Find(string childName)
        {
            foreach (Transform child in children)
            {
                if (child.name == childName)
                {
                    return child;
                }
            }
            return null;
        }

        public void SetParent(Transform newParent)
        {
            if (parent != null)
            {
                parent.children.Remove(this);
            }
            else
            {
                GameObject.roots.Remove(gameObject);
            }
            parent = newParent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
            else if (!gameObject.destroyed)
            {
                GameObject.roots.Add(gameObject);
            }
            gameObject.SyncTree();
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;
        private bool awoken, started, running;

        public bool enabled { get { return isEnabled; } set { isEnabled = value; Sync(); } }

        internal void Sync()
        {
            if (!destroyed && gameObject.activeInHierarchy && !awoken)
            {
                awoken = true;
                Call("Awake");
            }
            bool run = !destroyed && isEnabled && gameObject.activeInHierarchy;
            if (run != running)
            {
                running = run;
                Call(run ? "OnEnable" : "OnDisable");
            }
        }

        internal void StartIfNew()
        {
            if (running && !started)
            {
                started = true;
                Call("Start");
            }
        }

        internal void UpdateIfStarted()
        {
            if (running && started)
            {
                Call("Update");
            }
        }

        // Unity calls these messages by name, whether the method is public or private.
        private void Call(string message)
        {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method != null)
            {
                // An IEnumerator Start or Update only creates an iterator here, so its body never
                // runs; Unity would run such a Start as a coroutine.
                method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
    }

    /// <summary>
    /// The stand-in's own, not Unity's: one call to RunFrame runs one frame as Unity's player
    /// loop would, finishing a scene load first, then Start and Update.
    /// </summary>
    public static class EngineLoop
    {
        public static void RunFrame()
        {
            SceneManager.FinishLoading();

            List<Behaviour> behaviours = new List<Behaviour>();
            foreach (GameObject root in GameObject.roots.ToArray())
            {
                root.CollectBehaviours(behaviours);
            }
            foreach (Behaviour behaviour in behaviours)
            {
                behaviour.StartIfNew();
            }
            foreach (Behaviour behaviour in behaviours)
            {
                behaviour.UpdateIfStarted();
            }
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color Lerp(Color from, Color to, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
        }
    }

    public static class Mathf
    {
        public static float Round(float f)
        {
            return (float)Math.Round(f);
        }

        public static int RoundToInt(float f)
        {
            return (int)Math.Round(f);
        }

        public static float Clamp01(float value)
        {
            return Math.Clamp(value, 0f, 1f);
        }
    }

    public static class Random
    {
        private static readonly System.Random generator = new System.Random();

        // The maximum is excluded; an empty range gives the minimum.
        public static int Range(int min, int max)
        {
            return max <= min ? min : generator.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            // NextDouble never reaches 1, so max is never returned, whereas Unity's float Range
            // includes max.
            return min + (float)generator.NextDouble() * (max - min);
        }

        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax)
        {
            float h = Range(hueMin, hueMax) * 6f;
            float s = Range(saturationMin, saturationMax);
            float v = Range(valueMin, valueMax);
            int sector = (int)Math.Floor(h) % 6;
            float f = h - (float)Math.Floor(h);
            float p = v * (1 - s), q = v * (1 - s * f), t = v * (1 - s * (1 - f));
            switch (sector)
            {
                case 0: return new Color(v, t, p);
                case 1: return new Color(q, v, p);
                case 2: return new Color(p, v, t);
                case 3: return new Color(p, q, v);
                case 4: return new Color(t, p, v);
                default: return new Color(v, p, q);
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// Kept in memory for the run, not on disk.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        private static T Get<T>(string key, T defaultValue)
        {
            return values.TryGetValue(key, out object value) && value is T stored ? stored : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material(string name)
        {
            this.name = name;
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public void SetColor(string property, Color value) { colors[property] = value; }
        public Color GetColor(string property) { return colors.TryGetValue(property, out Color value) ? value : new Color(0, 0, 0, 0); }
        public void SetFloat(string property, float value) { floats[property] = value; }
        public float GetFloat(string property) { return floats.TryGetValue(property, out float value) ? value : 0f; }
    }

    public class MeshRenderer : Component
    {
        public Material[] materials = new Material[0];
    }

    public class AudioSource : Behaviour
    {
    }

    public class Camera : Behaviour
    {
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
        public float planeDistance = 100;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
