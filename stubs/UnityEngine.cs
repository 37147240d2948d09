// Stand-in for the Unity engine (UnityEngine and UnityEngine.UI): only the members that the
// game's scripts call, plain and small. The frame loop that plays the engine's part is Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

#pragma warning disable CS0660, CS0661
namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name;

        // The first such component on an active object, or null.
        public static Object FindObjectOfType(Type type) =>
            ActiveComponents().FirstOrDefault(type.IsInstanceOfType);

        internal static IEnumerable<Component> ActiveComponents() =>
            GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components);

        // A destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) =>
            a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component { public bool enabled = true; }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>
        /// Coroutines here run on even after their object is deactivated, unlike Unity, which stops
        /// them then.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);

        public void Invoke(string methodName, float time) => StartCoroutine(Later(methodName, time));

        IEnumerator Later(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            // A missing method is skipped without a word here, while Unity logs an error that it
            // couldn't be called.
            Engine.Send(this, methodName);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        // The first component is always the transform.
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            all.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        public Transform transform => (Transform)components[0];

        /// <summary>
        /// Only the flag changes: no OnEnable or OnDisable is sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // Adding a RectTransform replaces the transform, as for a UI object.
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            if (component is Transform)
                components[0] = component;
            else
                components.Add(component);
            return component;
        }
    }

    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        public Quaternion rotation;

        public Transform parent
        {
            get => _parent;
            set
            {
                _parent?.children.Remove(this);
                _parent = value;
                value?.children.Add(this);
            }
        }

        public IEnumerator GetEnumerator() => children.GetEnumerator();

        /// <summary>
        /// Angles add up without wrapping, so two half turns read 360, where Unity's eulerAngles
        /// would read 0.
        /// </summary>
        public void Rotate(Vector3 eulers) => rotation.eulerAngles += eulers;
    }

    // Anchors and pivot sit at the lower left, so offsetMax is the size.
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 offsetMax { get => sizeDelta; set => sizeDelta = value; }
        public Rect rect => new Rect { width = sizeDelta.x };
    }

    public struct Rect { public float width; }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) => (this.x, this.y) = (x, y);

        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            float dx = target.x - current.x, dy = target.y - current.y;
            float distance = (float)Math.Sqrt(dx * dx + dy * dy);
            if (distance <= maxDistanceDelta)
                return target;
            return new Vector2(current.x + dx / distance * maxDistanceDelta, current.y + dy / distance * maxDistanceDelta);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    // Keeps only Euler angles: enough for turns about one axis.
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
    }

    public struct Color
    {
        public float r, g, b;

        public Color(float r, float g, float b) => (this.r, this.g, this.b) = (r, g, b);
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);

        // Lands exactly on target once it is within maxDelta.
        public static float MoveTowards(float current, float target, float maxDelta) =>
            Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // The upper bound is excluded.
        public static int Range(int min, int max) => random.Next(min, max);

        /// <summary>
        /// The upper bound is excluded here too, unlike Unity's float Range, which can return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Every frame is a fixed 1/60 s here, unlike Unity, where deltaTime is measured per frame.
        /// </summary>
        public static readonly float deltaTime = 1f / 60;
    }

    public enum KeyCode { Minus, KeypadPlus }

    public static class Input
    {
        internal static KeyCode[] released = new KeyCode[0];

        public static bool GetKeyUp(KeyCode key) => released.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    }

    public class Canvas : Behaviour
    {
        // There is nothing to lay out.
        public static void ForceUpdateCanvases() { }
    }

    public class CanvasGroup : Behaviour { public float alpha = 1f; }

    public class Renderer : Component { public Material material = new Material(); }

    public class Material : Object { public Texture mainTexture; }

    public class Texture : Object { }

    // A device: devices lists the machine's /dev/video* cameras, and a test may set it.
    // Play shows nothing.
    public class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices = Directory.GetFiles("/dev", "video*").Select(path => new WebCamDevice { name = path }).ToArray();

        public WebCamTexture(string deviceName) => name = deviceName;

        public void Play() { }

        public void Stop() { }
    }

    public struct WebCamDevice { public string name; }

    // A device: there is no sound here, so Play only marks the source playing.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, panStereo;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true after Play, unlike Unity, where it turns false when a non-looping
        /// clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class AudioClip : Object { }

    // A device: a recording is a silent clip.
    public static class Microphone
    {
        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency) => new AudioClip();

        public static void End(string deviceName) { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text; public Color color; }
}
