// Stand-in for the Unity engine's scripting API (UnityEngine): only the classes and members that the
// game's scripts, the example and the tests use. The player loop that Unity runs is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => (a is null || a.destroyed) ? (b is null || b.destroyed) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Only a GameObject is queued here, so destroying a component does nothing, unlike Unity,
        /// which removes that component from its object.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject g && g != null) Engine.toDestroy.Add(g);
        }

        /// <summary>
        /// Casts to GameObject, so passing a component throws here, unlike Unity, which keeps the
        /// component's whole object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var copy = Engine.Clone(original as GameObject);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy as T;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public int layer;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour b) Engine.Added(b);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);

        internal Component CopyTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;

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

        // A child keeps its offset from its parent, so it follows the parent.
        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);

        // Rotation is not taken into account; nothing in the scenes is turned.
        public void Translate(Vector3 translation) => position += translation;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>
        /// Returns nothing here, unlike Unity, which returns a Coroutine handle that can be passed
        /// to StopCoroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

        public static void print(object message) => Debug.Log(message);
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) => seconds = time;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => default;
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator *(float d, Vector2 a) => a * d;
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Quaternion
    {
        /// <summary>
        /// Has no x, y, z or w values, so every rotation is the same empty value, unlike Unity's
        /// four-component quaternion.
        /// </summary>
        public static Quaternion identity => new Quaternion();
    }

    public static class Screen
    {
        /// <summary>
        /// These are settable fields fixed at 800 by 480 here, unlike Unity, where they are
        /// read-only properties taken from the display.
        /// </summary>
        public static int width = 800, height = 480;
    }

    public class Camera : Component
    {
        public float orthographicSize = 6;
        /// <summary>
        /// Takes the first camera found here, unlike Unity, which returns the enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();
        float PixelsPerUnit => Screen.height / (2 * orthographicSize);

        public Vector3 ScreenToWorldPoint(Vector3 p) =>
            transform.position + new Vector3((p.x - Screen.width / 2f) / PixelsPerUnit, (p.y - Screen.height / 2f) / PixelsPerUnit, p.z);

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var d = p - transform.position;
            return new Vector3(d.x * PixelsPerUnit + Screen.width / 2f, d.y * PixelsPerUnit + Screen.height / 2f, d.z);
        }
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        public static Vector3 mousePosition { get; internal set; }
        internal static KeyCode keyDown;
        public static bool GetKeyDown(KeyCode key) => key == keyDown;
    }

    public static class Time
    {
        public static float timeScale = 1, deltaTime;
        internal static float unscaledTime;
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>
        /// Only logs the address here, unlike Unity, which opens it in the browser or store.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Opens " + url);
        public static void Quit() => Engine.quit = true;
    }

    public struct LayerMask
    {
        // The layer names as the project's settings would give them.
        public static readonly string[] names = new string[32];
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        /// <summary>
        /// Only logs the clip's name here, unlike Unity, which plays the sound.
        /// </summary>
        public void PlayOneShot(AudioClip clip) => Debug.Log("Sound " + clip.name);
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    // An Android device on which only the Play Games app may be installed: PLAY_GAMES_VERSION
    // holds its "versionCode versionName".
    public class AndroidJavaObject
    {
        readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        public AndroidJavaObject(string className)
        {
            if (className == "com.unity3d.player.UnityPlayer") fields["currentActivity"] = new AndroidJavaObject("android.app.Activity");
        }

        public T Get<T>(string fieldName) => (T)fields[fieldName];
        public T GetStatic<T>(string fieldName) => (T)fields[fieldName];

        public T Call<T>(string methodName, params object[] args)
        {
            if (methodName == "getPackageManager") return (T)(object)new AndroidJavaObject("android.content.pm.PackageManager");
            var installed = Environment.GetEnvironmentVariable("PLAY_GAMES_VERSION");
            if (methodName != "getPackageInfo" || (string)args[0] != "com.google.android.play.games" || string.IsNullOrEmpty(installed))
                throw new Exception("NameNotFoundException: " + args.FirstOrDefault());
            var version = installed.Split(' ', 2);
            var info = new AndroidJavaObject("android.content.pm.PackageInfo");
            info.fields["versionCode"] = int.Parse(version[0]);
            info.fields["versionName"] = version.Length > 1 ? version[1] : "";
            return (T)(object)info;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }
}
