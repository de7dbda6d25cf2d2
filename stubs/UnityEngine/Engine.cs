// Stand-in for the Unity engine's player loop, Time and SceneManager. The host registers a builder
// for each build index and steps frames: pending Starts, FixedUpdate with a physics step for each
// fixed step of scaled time, Update, coroutines, LateUpdate, then destroys and scene loads. The
// scripts' messages are found by name, private or public. No rendering and no sound output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public IEnumerator body;
            public MonoBehaviour owner;
            public int frame;
            public bool realtime;
            public float until;
        }

        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        internal static AsyncOperation loading;
        internal static int pendingScene = -1;
        internal static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
        static bool building;
        static int frame;
        static float fixedTime, realtime;

        /// <summary>
        /// The build index of the scene loaded last.
        /// </summary>
        public static int scene { get; private set; } = -1;

        public static void AddScene(int buildIndex, Action build)
        {
            builders[buildIndex] = build;
        }

        /// <summary>
        /// An object outside the scene: it gets no messages and no search finds it, but Instantiate
        /// copies it into the scene.
        /// </summary>
        public static GameObject Prefab(string name)
        {
            return new GameObject(name, false) { prefab = true };
        }

        /// <summary>
        /// Destroys every object and clears time, input, the loads asked for and the contacts.
        /// </summary>
        public static void Reset()
        {
            foreach (var root in roots.ToArray())
            {
                DestroyNow(root);
            }
            destroyQueue.Clear();
            loading = null;
            pendingScene = scene = -1;
            fixedTime = realtime = 0f;
            Time.time = Time.timeSinceLevelLoad = 0f;
            Time.timeScale = 1f;
            Input.keys.Clear();
            CnControls.CnInputManager.buttons.Clear();
            Physics2D.touching.Clear();
        }

        /// <summary>
        /// Loads a scene now: every object not kept by DontDestroyOnLoad goes, the builder makes the
        /// new scene, and Awake runs once every field is set.
        /// </summary>
        public static void Load(int buildIndex)
        {
            foreach (var root in roots.ToArray())
            {
                if (!root.persistent)
                {
                    DestroyNow(root);
                }
            }
            Physics2D.touching.Clear();
            Time.timeSinceLevelLoad = 0f;
            scene = buildIndex;
            building = true;
            try
            {
                builders[buildIndex]();
            }
            finally
            {
                building = false;
            }
            foreach (var root in roots.ToArray())
            {
                // Only Awake is sent to the new scene here. Unity also sends OnEnable right after
                // each Awake, and this stub never sends OnEnable.
                Awaken(root);
            }
        }

        public static void Run(float seconds, float frameTime = 0.02f)
        {
            for (int i = Mathf.RoundToInt(seconds / frameTime); i > 0; i--)
            {
                Step(frameTime);
            }
        }

        public static void Step(float frameTime)
        {
            frame++;
            Input.keys.NextFrame();
            CnControls.CnInputManager.buttons.NextFrame();
            realtime += frameTime;
            Time.unscaledDeltaTime = frameTime;
            float scaled = frameTime * Time.timeScale;
            Time.time += scaled;
            Time.timeSinceLevelLoad += scaled;
            foreach (var source in All<AudioSource>())
            {
                source.Advance(frameTime);
            }

            RunStarts();
            fixedTime += scaled;
            // This stub runs every fixed step the frame owes, with no cap. Unity stops once
            // Time.maximumDeltaTime has been used up, so here one long frame can run many
            // FixedUpdate calls and physics steps.
            while (fixedTime >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                SendAll("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = scaled;
            RunStarts();
            SendAll("Update");
            RunCoroutines();
            SendAll("LateUpdate");
            EndFrame();
        }

        /// <summary>
        /// Sets a field the inspector would set, private or public.
        /// </summary>
        public static void Set(object target, string field, object value)
        {
            Field(target, field).SetValue(target, value);
        }

        /// <summary>
        /// Reads what a component holds, private or public.
        /// </summary>
        public static T Get<T>(object target, string field)
        {
            return (T)Field(target, field).GetValue(target);
        }

        static FieldInfo Field(object target, string name)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, Members);
                if (f != null)
                {
                    return f;
                }
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        /// <summary>
        /// The active objects of the scene, depth first.
        /// </summary>
        internal static IEnumerable<GameObject> Scene()
        {
            return roots.ToArray().SelectMany(r => r.Subtree(false));
        }

        internal static List<T> All<T>()
        {
            return Scene().SelectMany(g => g.components.OfType<T>()).ToList();
        }

        internal static void Awaken(GameObject go)
        {
            var root = go;
            while (root.transform.parent != null)
            {
                root = root.transform.parent.gameObject;
            }
            if (building || root.prefab || !roots.Contains(root))
            {
                return;
            }
            foreach (var mb in go.Subtree(false).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray())
            {
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    Send(mb, "Awake");
                }
            }
        }

        static bool Live(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.started && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        static void RunStarts()
        {
            bool again = true;
            while (again)
            {
                again = false;
                foreach (var mb in All<MonoBehaviour>())
                {
                    if (mb.awoken && !mb.started && mb.enabled && mb.gameObject.activeInHierarchy)
                    {
                        mb.started = again = true;
                        Send(mb, "Start");
                    }
                }
            }
        }

        static void SendAll(string message)
        {
            foreach (var mb in All<MonoBehaviour>())
            {
                if (Live(mb))
                {
                    Send(mb, message);
                }
            }
        }

        internal static void SendTo(GameObject go, string message, object argument)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (Live(mb))
                {
                    Send(mb, message, argument);
                }
            }
        }

        static void Send(MonoBehaviour mb, string message, object argument = null)
        {
            var type = mb.GetType();
            string key = type.FullName + "." + message;
            MethodInfo method;
            if (!messages.TryGetValue(key, out method))
            {
                for (var t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, Members);
                }
                messages[key] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                var result = method.Invoke(mb, method.GetParameters().Length == 0 ? null : new[] { argument });
                if (result is IEnumerator)
                {
                    mb.StartCoroutine((IEnumerator)result);
                }
            }
            catch (TargetInvocationException e)
            {
                // The engine logs a script's exception and goes on with the frame.
                Console.WriteLine(e.InnerException);
            }
        }

        internal static void Advance(Routine r)
        {
            bool more;
            try
            {
                more = r.body.MoveNext();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                more = false;
            }
            if (!more)
            {
                r.owner.routines.Remove(r);
                return;
            }
            r.frame = frame;
            var wait = r.body.Current as WaitForSeconds;
            var waitRealtime = r.body.Current as WaitForSecondsRealtime;
            r.realtime = waitRealtime != null;
            // Only WaitForSeconds and WaitForSecondsRealtime delay a routine here. Any other
            // yielded value, such as a nested coroutine or WaitForEndOfFrame, resumes it on the
            // next frame after Update. Unity instead waits for the nested coroutine to finish, or
            // for the end of the frame.
            r.until = wait != null ? Time.time + wait.seconds : r.realtime ? realtime + waitRealtime.seconds : float.MinValue;
        }

        static void RunCoroutines()
        {
            foreach (var mb in All<MonoBehaviour>())
            {
                foreach (var r in mb.routines.ToArray())
                {
                    if (r.frame < frame && (r.realtime ? realtime : Time.time) >= r.until - 1e-4f && mb.routines.Contains(r))
                    {
                        Advance(r);
                    }
                }
            }
        }

        static void EndFrame()
        {
            foreach (var entry in destroyQueue.ToArray())
            {
                if (entry.Key == null || entry.Value <= Time.time)
                {
                    destroyQueue.Remove(entry);
                    DestroyNow(entry.Key);
                }
            }
            if (loading != null)
            {
                if (loading.progress < 0.9f)
                {
                    // Progress rises by 0.3 each frame whatever the scene holds: 0 to 0.3, 0.6 and
                    // then 0.9 over three frame ends, and the load itself happens at the fourth.
                    // Unity's progress follows the real loading work.
                    loading.progress = Mathf.Min(0.9f, loading.progress + 0.3f);
                }
                else
                {
                    var operation = loading;
                    loading = null;
                    operation.progress = 1f;
                    operation.isDone = true;
                    Load(operation.sceneIndex);
                }
            }
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                Load(index);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            var go = (GameObject)obj;
            // No OnDisable or OnDestroy message is sent to the scripts destroyed here. Unity sends
            // both to scripts that have been awoken.
            foreach (var g in go.Subtree(true).ToArray())
            {
                g.destroyed = true;
                foreach (var c in g.components)
                {
                    c.destroyed = true;
                    var mb = c as MonoBehaviour;
                    if (mb != null)
                    {
                        mb.routines.Clear();
                    }
                }
            }
            if (go.transform.parent != null)
            {
                go.transform.parent.children.Remove(go.transform);
            }
            roots.Remove(go);
        }

        /// <summary>
        /// Copies an object with its children and components for Instantiate. Fields are copied by
        /// value; arrays and [Serializable] classes are copied anew, and references to objects in the
        /// copied hierarchy point at their copies.
        /// </summary>
        internal static GameObject Clone(GameObject original, Transform parent, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(original, map);
            foreach (var pair in map)
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            if (parent != null)
            {
                copy.transform.parent = parent;
            }
            else
            {
                roots.Add(copy);
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Awaken(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name, false);
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var c in original.components.Skip(1))
            {
                var component = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(component);
                map[c] = component;
            }
            foreach (var child in original.transform.children)
            {
                CopyTree(child.gameObject, map).transform.parent = copy.transform;
            }
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(Members))
                {
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        // This stub copies every field without [NonSerialized], private ones
                        // included. Unity's Instantiate copies only serialized fields, meaning
                        // public fields or those marked [SerializeField], and leaves the rest at
                        // their initial values.
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
                    }
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            var obj = value as Object;
            Object mapped;
            if (!ReferenceEquals(obj, null))
            {
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            var array = value as Array;
            if (array != null)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value != null && value.GetType().IsClass && !(value is string) && !(value is Delegate)
                && value.GetType().IsDefined(typeof(SerializableAttribute), false))
            {
                var copy = Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float unscaledDeltaTime { get; internal set; }

        public static float time { get; internal set; }

        public static float timeSinceLevelLoad { get; internal set; }

        public static float timeScale { get; set; } = 1f;

        public static float fixedDeltaTime { get; set; } = 0.02f;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Loads happen at the end of the frame; an asynchronous load first rises to 0.9 over a few
    /// frames.
    /// </summary>
    public static class SceneManager
    {
        public static int sceneCountInBuildSettings
        {
            get { return Engine.builders.Count; }
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.pendingScene = sceneBuildIndex;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return Engine.loading = new AsyncOperation { sceneIndex = sceneBuildIndex };
        }
    }
}
