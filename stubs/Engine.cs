// Stand-in for the Unity engine's player loop, scene loading, 2-D physics and the engine's own
// social platform. The example registers the scenes, runs the frames and feeds the input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60;
        public static bool quit;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> toDestroy = new List<GameObject>();
        static readonly List<MonoBehaviour> toAwake = new List<MonoBehaviour>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float wakeAt, int frame)> routines = new List<(MonoBehaviour, IEnumerator, float, int)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string sceneToLoad, sceneName;
        static bool building, pressPending, releasePending;
        static GameObject pressed;
        static int frameCount;

        public static void AddScene(string name, Action build) => scenes[name] = build;

        // Takes an object built in a scene's builder out of the scene, as an asset to instantiate.
        public static void MakePrefab(GameObject prefab)
        {
            foreach (var g in Tree(prefab)) objects.Remove(g);
        }

        public static void Press(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            pressPending = true;
        }

        public static void MovePointer(float x, float y) => Input.mousePosition = new Vector3(x, y, 0);
        public static void Release() => releasePending = true;
        public static void PressKey(KeyCode key) => Input.keyDown = key;

        /// <summary>
        /// FixedUpdate runs once per frame here, with the frame's Time.deltaTime, and only while
        /// timeScale is above 0. Unity calls it on its own fixed timestep, which can mean zero or
        /// several calls in one frame.
        /// </summary>
        public static void Frame()
        {
            frameCount++;
            Time.unscaledTime += FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            if (sceneToLoad != null) Load();
            foreach (var b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            if (Time.timeScale > 0)
            {
                foreach (var b in Behaviours().Where(b => b.started)) Call(b, "FixedUpdate");
                Physics2D.Step();
            }
            Pointer();
            foreach (var b in Behaviours().Where(b => b.started)) Call(b, "Update");
            foreach (var r in routines.ToList())
                if (r.owner == null) routines.Remove(r);
                else if (r.frame < frameCount && Time.unscaledTime > r.wakeAt - FrameTime / 2)
                {
                    routines.Remove(r);
                    Resume(r.owner, r.routine);
                }
            Input.keyDown = KeyCode.None;
            foreach (var g in toDestroy.ToList()) Remove(g);
            toDestroy.Clear();
        }

        // Starts the app afresh: no objects, and the engine's and the plug-ins' state as at launch.
        public static void Restart()
        {
            foreach (var g in objects.Where(g => g.transform.parent == null).ToList()) Remove(g);
            toDestroy.Clear();
            routines.Clear();
            Physics2D.overlaps.Clear();
            sceneToLoad = null;
            quit = pressPending = releasePending = false;
            Time.timeScale = 1;
            AudioListener.pause = false;
            Social.Active = null;
            GoogleMobileAds.Api.RewardBasedVideoAd.instance = null;
            Facebook.Unity.FB.IsInitialized = Facebook.Unity.FB.IsLoggedIn = false;
            GooglePlayGames.PlayGamesPlatform.instance = null;
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static IEnumerable<GameObject> Tree(GameObject g) => new[] { g }.Concat(g.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

        static void Load()
        {
            var name = sceneToLoad;
            sceneToLoad = null;
            foreach (var g in objects.Where(g => g.transform.parent == null && !g.kept).ToList()) Remove(g);
            sceneName = name;
            building = true;
            scenes[name]();
            building = false;
            Awake();
            SceneManager.Loaded(name);
        }

        static void Remove(GameObject root)
        {
            if (root.destroyed) return;
            foreach (var g in Tree(root))
            {
                // Only OnDisable is sent to a destroyed object's scripts; Unity also sends
                // OnDestroy, which this stub never does.
                foreach (var b in g.components.OfType<MonoBehaviour>()) Call(b, "OnDisable");
                foreach (var c in g.components) c.destroyed = true;
                g.destroyed = true;
                objects.Remove(g);
            }
            root.transform.parent = null;
        }

        internal static void Added(MonoBehaviour b)
        {
            toAwake.Add(b);
            if (!building) Awake();
        }

        /// <summary>
        /// Scripts on inactive objects get Awake and OnEnable here as well; Unity holds both back
        /// until the object becomes active.
        /// </summary>
        static void Awake()
        {
            var list = toAwake.Where(b => objects.Contains(b.gameObject)).ToList();
            toAwake.Clear();
            foreach (var b in list)
            {
                Call(b, "Awake");
                Call(b, "OnEnable");
            }
        }

        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Copy(original, null, map);
            // References inside the copied object point at the copies, as in Unity.
            foreach (var c in map.Values.OfType<MonoBehaviour>())
                foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (f.GetValue(c) is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(c, mapped);
            Awake();
            return copy;
        }

        static GameObject Copy(GameObject g, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(g.name) { layer = g.layer };
            copy.SetActive(g.activeSelf);
            map[g] = copy;
            map[g.transform] = copy.transform;
            copy.transform.parent = parent;
            copy.transform.localPosition = g.transform.localPosition;
            copy.transform.rotation = g.transform.rotation;
            foreach (var c in g.components.Skip(1))
            {
                var k = c.CopyTo(copy);
                map[c] = k;
                copy.components.Add(k);
                if (k is MonoBehaviour b)
                {
                    b.started = false;
                    toAwake.Add(b);
                }
            }
            foreach (var child in g.transform.children) Copy(child.gameObject, copy.transform, map);
            return copy;
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            bool more = false;
            Run(() => more = routine.MoveNext());
            // Only WaitForSecondsRealtime delays a routine. Any other yielded value, including
            // another routine or WaitForEndOfFrame, resumes it on the next frame, whereas Unity
            // would wait on it.
            if (more)
                routines.Add((owner, routine, Time.unscaledTime + (routine.Current is WaitForSecondsRealtime w ? w.seconds : 0), frameCount));
        }

        /// <summary>
        /// Only OnMouseDown and OnMouseUp are sent; Unity also sends OnMouseDrag while the button
        /// is held, plus OnMouseUpAsButton, OnMouseEnter and OnMouseExit.
        /// </summary>
        static void Pointer()
        {
            var camera = Camera.main;
            if (pressPending && camera != null)
            {
                var hit = Physics2D.Under(camera.ScreenToWorldPoint(Input.mousePosition)).OrderBy(c => c.transform.position.z).FirstOrDefault();
                pressed = hit?.gameObject;
                Send(pressed, "OnMouseDown");
            }
            if (releasePending)
            {
                Send(pressed, "OnMouseUp");
                pressed = null;
            }
            pressPending = releasePending = false;
        }

        internal static void Send(GameObject g, string message, params object[] args)
        {
            if (g != null)
                foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) Call(b, message, args);
        }

        static void Call(MonoBehaviour b, string method, params object[] args)
        {
            var m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null) Run(() => m.Invoke(b, args));
        }

        // As in Unity, an exception thrown by a script is logged and the frame goes on.
        public static void Run(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                var x = e is TargetInvocationException t ? t.InnerException : e;
                Debug.Log(x.GetType().Name + ": " + x.Message + " in " + x.TargetSite?.DeclaringType?.Name + "." + x.TargetSite?.Name);
            }
        }
    }

    public class Collision2D { }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    // Box-shaped; rotation is not taken into account.
    public class Collider2D : Component
    {
        public bool isTrigger;
        public Vector2 size = new Vector2(1, 1), offset;

        Vector2 Center => (Vector2)transform.position + offset;
        internal float Top => Center.y + size.y / 2;
        internal float Bottom => Center.y - size.y / 2;
        internal bool Contains(Vector2 p) => Math.Abs(p.x - Center.x) <= size.x / 2 && Math.Abs(p.y - Center.y) <= size.y / 2;
        internal bool Across(Collider2D o) => Math.Abs(Center.x - o.Center.x) < (size.x + o.size.x) / 2;
        internal bool Overlaps(Collider2D o) => Across(o) && Math.Abs(Center.y - o.Center.y) < (size.y + o.size.y) / 2;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D body) return body;
                return null;
            }
        }
    }

    public class BoxCollider2D : Collider2D { }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static readonly HashSet<(Collider2D, Collider2D)> overlaps = new HashSet<(Collider2D, Collider2D)>();

        // Gives the colliders under the origin; the scripts cast with a zero direction only.
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance) =>
            Under(origin).Select(c => new RaycastHit2D { collider = c }).ToArray();

        internal static IEnumerable<Collider2D> Under(Vector2 point) => Object.FindObjectsOfType<Collider2D>().Where(c => c.Contains(point));

        // Moves each body by its velocity; a body falls by gravity and comes to rest on top of a
        // solid collider, moving along with the body that collider belongs to.
        internal static void Step()
        {
            float dt = Time.deltaTime;
            var colliders = Object.FindObjectsOfType<Collider2D>();
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.velocity += gravity * body.gravityScale * dt;
                var box = body.GetComponent<Collider2D>();
                float bottom = box?.Bottom ?? 0;
                body.position += body.velocity * dt;
                if (box == null || box.isTrigger || body.velocity.y >= 0) continue;
                foreach (var ground in colliders.Where(c => !c.isTrigger && c.attachedRigidbody != body))
                    if (box.Across(ground) && bottom >= ground.Top - 0.01f && box.Bottom <= ground.Top)
                    {
                        body.velocity = new Vector2(ground.attachedRigidbody?.velocity.x ?? 0, 0);
                        body.position += new Vector2(0, ground.Top - box.Bottom);
                        break;
                    }
            }
            foreach (var c in colliders)
            {
                var body = c.attachedRigidbody;
                if (body == null) continue;
                foreach (var trigger in colliders.Where(t => t.isTrigger && t != c && t.attachedRigidbody != body))
                {
                    // Only OnTriggerEnter2D is sent, and only to the trigger's object. Unity sends
                    // trigger messages to both objects, also sends OnTriggerStay2D and
                    // OnTriggerExit2D, and sends collision messages for solid contacts.
                    if (!c.Overlaps(trigger)) overlaps.Remove((c, trigger));
                    else if (overlaps.Add((c, trigger))) Engine.Send(trigger.gameObject, "OnTriggerEnter2D", c);
                }
            }
        }
    }

    public static class Social
    {
        static ISocialPlatform active;
        public static ISocialPlatform Active { get => active ??= new EnginePlatform(); set => active = value; }
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();

        // The engine's own platform: this device has no account for it, so sign-in fails.
        class EnginePlatform : ISocialPlatform, ILocalUser
        {
            public ILocalUser localUser => this;
            public bool authenticated => false;
            public void Authenticate(Action<bool> callback) => callback(false);
            public void ReportScore(long score, string board, Action<bool> callback) => callback(false);
            public void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback(false);
            public void ShowLeaderboardUI() { }
            public void ShowAchievementsUI() { }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowLeaderboardUI();
        void ShowAchievementsUI();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        // Takes effect at the start of the next frame.
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;

        public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };

        internal static void Loaded(string name)
        {
            foreach (var handler in sceneLoaded?.GetInvocationList() ?? new Delegate[0])
                Engine.Run(() => ((Action<Scene, LoadSceneMode>)handler)(new Scene { name = name }, LoadSceneMode.Single));
        }
    }
}
