// The stand-in engine's player loop, not a Unity type: the host registers its scene builders here
// and runs frames; the lifecycle calls, coroutines, Invoke, deferred Destroy and scene loads are
// ordered as the engine orders them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        [AttributeUsage(AttributeTargets.Field)]
        internal class NotCopiedAttribute : Attribute
        {
        }

        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float at;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<float, Object>> timedDestroy = new List<KeyValuePair<float, Object>>();
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static int loading;
        static string pendingScene;
        internal static string activeScene = "";
        internal static int activeSceneIndex = -1;
        internal static int frame;

        public const float FrameTime = 1f / 60f;

        /// <summary>Registers the builder of a scene; the order of registration is the build index.</summary>
        public static void RegisterScene(string name, Action build)
        {
            scenes.RemoveAll(s => s.Key == name);
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        public static bool HasScene(string name)
        {
            return scenes.Exists(s => s.Key == name);
        }

        internal static string SceneName(int index)
        {
            return index >= 0 && index < scenes.Count ? scenes[index].Key : null;
        }

        internal static int SceneIndex(string name)
        {
            return scenes.FindIndex(s => s.Key == name);
        }

        internal static void RequestScene(string name)
        {
            pendingScene = name;
        }

        /// <summary>Builds objects as a scene file would: Awake and OnEnable run once all are built.</summary>
        public static void Build(Action build)
        {
            loading++;
            try
            {
                build();
            }
            finally
            {
                loading--;
            }
            if (loading == 0)
                foreach (GameObject root in GameObject.Roots())
                    Activate(root);
        }

        /// <summary>Turns a hierarchy into a prefab asset: out of the scene until instantiated.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.isAsset = true;
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
                t.gameObject.isAsset = true;
            return go;
        }

        /// <summary>Destroys every object, kept ones included, and clears the loop's state.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null)
                    go.DestroyNow();
            objects.Clear();
            pendingDestroy.Clear();
            invokes.Clear();
            coroutines.Clear();
            timedDestroy.Clear();
            pendingScene = null;
            activeScene = "";
            activeSceneIndex = -1;
            Time.Reset();
            Input.Reset();
        }

        /// <summary>Runs the pending destroys and scene load, as the end of a frame does.</summary>
        public static void Flush()
        {
            while (pendingDestroy.Count > 0 || pendingScene != null)
            {
                Object[] doomed = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in doomed)
                    o.DestroyNow();
                if (pendingScene != null)
                {
                    string name = pendingScene;
                    pendingScene = null;
                    LoadNow(name);
                }
            }
        }

        static void LoadNow(string name)
        {
            int index = SceneIndex(name);
            // A scene with no builder throws here, where Unity logs an error and keeps the current
            // scene.
            if (index < 0)
                throw new InvalidOperationException("Scene '" + name + "' couldn't be loaded because it has no builder.");
            foreach (GameObject root in GameObject.Roots())
                if (!root.keptOnLoad)
                    root.DestroyNow();
            activeScene = name;
            activeSceneIndex = index;
            Build(scenes[index].Value);
        }

        public static void Run(float seconds)
        {
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime));
            for (int i = 0; i < frames; i++)
                Frame();
        }

        public static void Frame()
        {
            Flush();
            frame++;
            Time.Advance(FrameTime);
            while (Time.fixedPending >= Time.fixedDeltaTime)
            {
                Time.fixedPending -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Time.fixedTime += Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Resume(Wait.FixedUpdate);
                Time.inFixedStep = false;
            }
            // Start runs here, after this frame's fixed steps, and Broadcast skips scripts not yet
            // started, so a new script gets no FixedUpdate in its first frame, unlike Unity, which
            // calls Start before the first FixedUpdate.
            foreach (MonoBehaviour b in Running())
                if (!b.started && b.isActiveAndEnabled && !b.destroyed)
                {
                    b.started = true;
                    object r = Call(b, "Start");
                    if (r is IEnumerator e)
                        StartCoroutine(b, e, null);
                }
            Broadcast("Update");
            RunInvokes();
            Resume(Wait.Frame);
            Resume(Wait.Time);
            Broadcast("LateUpdate");
            Render();
            GUI.labels.Clear();
            // OnGUI runs once per frame here, where Unity calls it several times a frame, once for
            // each GUI event such as layout and repaint.
            Broadcast("OnGUI");
            Resume(Wait.EndOfFrame);
            foreach (KeyValuePair<float, Object> d in timedDestroy.ToArray())
                if (d.Key <= Time.time)
                {
                    timedDestroy.Remove(d);
                    pendingDestroy.Add(d.Value);
                }
            Flush();
            Input.EndFrame();
        }

        internal static void DestroyLater(Object o, float t)
        {
            timedDestroy.Add(new KeyValuePair<float, Object>(Time.time + t, o));
        }

        static List<MonoBehaviour> Running()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && !go.isAsset)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour m)
                            list.Add(m);
            return list;
        }

        /// <summary>Each enabled camera renders, in depth order: its scripts get OnPostRender, then
        /// OnRenderImage with the screen's picture as source and the camera's target (null: the screen).</summary>
        static void Render()
        {
            foreach (Camera cam in Object.FindObjectsOfType<Camera>().OrderBy(c => c.depth))
                foreach (Component c in cam.gameObject.components.ToArray())
                    if (c is MonoBehaviour b && b.started && b.isActiveAndEnabled)
                    {
                        Call(b, "OnPostRender");
                        if (Has(b, "OnRenderImage", 2))
                        {
                            RenderTexture source = new RenderTexture(Screen.width, Screen.height, 0, RenderTextureFormat.ARGB32);
                            source.CopyFrom(null, 0, 0, Screen.width, Screen.height, 0, 0);
                            Call(b, "OnRenderImage", source, cam.targetTexture);
                        }
                    }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in Running())
                if (b.started && !b.destroyed && b.isActiveAndEnabled)
                    Call(b, message);
        }

        internal static void Activate(GameObject go)
        {
            if (loading > 0 || !go.activeInHierarchy)
                return;
            foreach (Component c in go.components.ToArray())
            {
                if (!c.Runs || c.destroyed || !go.activeInHierarchy)
                    continue;
                if (!c.awoken)
                {
                    c.awoken = true;
                    Call(c, "Awake");
                }
                if (!c.enabledCalled && ((Behaviour)c).enabled && go.activeInHierarchy && !c.destroyed)
                {
                    c.enabledCalled = true;
                    Call(c, "OnEnable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c.enabledCalled)
                {
                    c.enabledCalled = false;
                    Call(c, "OnDisable");
                }
                if (c is MonoBehaviour)
                    StopAll(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
                Deactivate(child.gameObject);
        }

        static MethodInfo Find(Type type, string name, int args)
        {
            string key = type.FullName + "/" + name + "/" + args;
            MethodInfo m;
            if (methods.TryGetValue(key, out m))
                return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            methods[key] = m;
            return m;
        }

        internal static bool Has(object target, string name, int args)
        {
            return Find(target.GetType(), name, args) != null;
        }

        /// <summary>Calls a method by name as the engine's messages do; missing methods are skipped.</summary>
        public static object Call(object target, string name, params object[] args)
        {
            MethodInfo m = Find(target.GetType(), name, args.Length);
            if (m == null && args.Length == 1)
                m = Find(target.GetType(), name, 0);
            if (m == null)
                return null;
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.OrderBy(x => x.at).ToArray())
            {
                if (i.at > Time.time || !invokes.Contains(i))
                    continue;
                if (i.target == null)
                {
                    invokes.Remove(i);
                    continue;
                }
                invokes.Remove(i);
                Call(i.target, i.method);
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay)
        {
            invokes.Add(new Invocation { target = target, method = method, at = Time.time + delay });
        }

        internal enum Wait
        {
            Frame,
            Time,
            FixedUpdate,
            EndOfFrame,
            Other
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine { owner = owner, methodName = methodName };
            if (routine == null)
                return co;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                co.done = true;
                return co;
            }
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutine(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (co.owner == owner && which(co))
                {
                    co.done = true;
                    coroutines.Remove(co);
                }
        }

        internal static void StopAll(Component owner)
        {
            if (owner is MonoBehaviour m)
                StopCoroutine(m, c => true);
        }

        static void Resume(Wait kind)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.lastFrame == frame && kind != Wait.EndOfFrame && kind != Wait.FixedUpdate)
                    continue;
                bool ready;
                switch (co.wait)
                {
                    case Wait.Frame:
                        ready = kind == Wait.Frame;
                        break;
                    case Wait.Time:
                        ready = kind == Wait.Time && (co.realtime ? Time.unscaledTime : Time.time) >= co.resumeAt;
                        break;
                    case Wait.Other:
                        ready = kind == Wait.Frame && co.Ready();
                        break;
                    default:
                        ready = co.wait == kind;
                        break;
                }
                if (ready)
                    Step(co);
            }
        }

        static void Step(Coroutine co)
        {
            co.lastFrame = frame;
            while (!co.done && co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                    co.stack.Clear();
                    break;
                }
                if (co.done)
                    return;
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                object y = top.Current;
                co.awaited = null;
                co.realtime = false;
                if (y == null)
                    co.wait = Wait.Frame;
                else if (y is WaitForSeconds ws)
                {
                    co.wait = Wait.Time;
                    co.resumeAt = Time.time + ws.seconds;
                }
                else if (y is WaitForSecondsRealtime wr)
                {
                    co.wait = Wait.Time;
                    co.realtime = true;
                    co.resumeAt = Time.unscaledTime + wr.waitTime;
                }
                else if (y is WaitForFixedUpdate)
                    co.wait = Wait.FixedUpdate;
                else if (y is WaitForEndOfFrame)
                    co.wait = Wait.EndOfFrame;
                else if (y is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                else if (y is Coroutine || y is AsyncOperation)
                {
                    co.wait = Wait.Other;
                    co.awaited = y;
                    if (co.Ready())
                        continue;
                }
                else
                    co.wait = Wait.Frame;
                return;
            }
            co.done = true;
            coroutines.Remove(co);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal Engine.Wait wait;
        internal float resumeAt;
        internal bool realtime;
        internal object awaited;
        internal int lastFrame = -1;

        internal bool Runs(IEnumerator routine)
        {
            return stack.Contains(routine);
        }

        internal bool Ready()
        {
            if (awaited is Coroutine c)
                return c.done;
            if (awaited is AsyncOperation a)
                return a.isDone;
            return true;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        public float waitTime;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Every operation here reports done from the start, so a coroutine that yields one resumes
        /// at once, unlike Unity, where isDone turns true only when the operation finishes.
        /// </summary>
        public bool isDone { get; protected set; } = true;
    }
}
