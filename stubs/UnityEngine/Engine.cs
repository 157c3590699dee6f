// Stand-in for the Unity engine's player loop: the frame loop (60 frames a game second, scaled by
// Time.timeScale), the messages it sends by name, Invoke, coroutines, Destroy at the end of the frame
// and scene loading through the builders that the host registers. The host drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame advances game time by exactly this amount, so deltaTime is 1/60 s times
        /// Time.timeScale; in Unity it follows the real length of each frame.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(Object obj, float time)> doomed = new List<(Object, float)>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool loading;
        static string nextScene;
        internal static int frame;

        public static IEnumerable<GameObject> Objects { get { return objects.ToList(); } }

        public static void RegisterScene(string name, Action build) { builders[name] = build; }

        /// <summary>Forgets every object and timer, for a fresh start of the program.</summary>
        public static void Reset()
        {
            invokes.Clear(); routines.Clear(); doomed.Clear();
            foreach (var g in objects) Mark(g);
            objects.Clear();
            DG.Tweening.DOTween.tweens.Clear();
            Time.Reset(); Input.Release(); AudioListener.pause = false; Application.quitRequested = false;
            nextScene = null; frame = 0;
        }

        /// <summary>Takes a built object out of the scene, as a prefab asset that Instantiate copies.</summary>
        public static void MakePrefab(GameObject g) { objects.Remove(g); foreach (Transform c in g.transform.children) MakePrefab(c.gameObject); }

        internal static void RequestScene(string name)
        {
            if (Known(name)) nextScene = name;
        }

        static bool Known(string name)
        {
            if (!builders.ContainsKey(name)) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            return builders.ContainsKey(name);
        }

        public static void LoadScene(string name)
        {
            if (!Known(name)) return;
            foreach (var g in objects.Where(g => g.transform.parent is null && !g.keep).ToList()) DestroyNow(g);
            loading = true;
            try { builders[name](); } finally { loading = false; }
            Debug.Log("Loaded scene " + name);
            foreach (var g in objects.Where(g => g.transform.parent is null && !g.keep && g.activeSelf).ToList()) Activate(g, true);
        }

        /// <summary>Runs one frame: Start, Update, invokes, coroutines, tweens, physics, LateUpdate, then
        /// the destroys and the scene load that the frame asked for.</summary>
        public static void Step()
        {
            frame++;
            Time.Advance(FrameTime);
            var live = Behaviours();
            Starts(live);
            foreach (var b in live) if (b.started && Runs(b)) Send(b, "Update");
            foreach (var i in invokes.ToList())
            {
                if (i.time > Time.time || !invokes.Contains(i)) continue;
                if (i.rate > 0) i.time += i.rate; else invokes.Remove(i);
                Send(i.target, i.method);
            }
            foreach (var r in routines.ToList())
                if (routines.Contains(r) && r.frame < frame && r.until <= Time.time) Resume(r);
            DG.Tweening.DOTween.Update();
            // Physics steps once here, after Update, invokes, coroutines and tweens; Unity runs
            // its physics before Update, on a fixed timestep of its own.
            Physics.Step();
            foreach (var b in Behaviours()) if (b.started && Runs(b)) Send(b, "LateUpdate");
            Input.EndFrame();
            foreach (var d in doomed.ToList())
                if (d.time <= Time.time) { doomed.Remove(d); if (d.obj is GameObject g) DestroyNow(g); else if (d.obj is Component c) DestroyNow(c); }
            if (nextScene != null) { var n = nextScene; nextScene = null; LoadScene(n); }
        }

        /// <summary>Runs the Start calls still due, as a loaded scene's first frame does before any input.</summary>
        public static void Starts() { Starts(Behaviours()); }
        static void Starts(List<MonoBehaviour> live) { foreach (var b in live.Where(b => !b.started)) if (Runs(b)) { b.started = true; Send(b, "Start"); } }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }
        static bool Runs(Behaviour b) { return !b.destroyed && b.enabled && b.awoken && b.gameObject.activeInHierarchy; }

        /// <summary>Calls a message method by name, private ones too; an exception is logged and the frame goes on.</summary>
        public static object Send(Component target, string method, params object[] args)
        {
            var type = target.GetType();
            if (!methods.TryGetValue((type, method), out var m))
            {
                for (var t = type; m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                methods[(type, method)] = m;
            }
            if (m == null) return null;
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal static void Wake(Component c)
        {
            if (c is Behaviour b && !b.awoken) { b.awoken = true; if (b is MonoBehaviour) Send(b, "Awake"); }
            if (c is Behaviour e && e.enabled && !e.destroyed && e.gameObject.activeInHierarchy) Switch(e, true);
            if (c is ParticleSystem p && p.playOnAwake) p.Play();
        }

        /// <summary>Sends OnEnable or OnDisable once for each change of a behaviour's live state.</summary>
        internal static void Switch(Behaviour b, bool on)
        {
            if (b.live == on) return;
            b.live = on;
            if (b is MonoBehaviour) Send(b, on ? "OnEnable" : "OnDisable");
        }

        /// <summary>Sends the messages of an object (and its active children) that became active or inactive.</summary>
        internal static void Activate(GameObject g, bool active)
        {
            if (loading) return;
            foreach (var c in g.components.ToList())
            {
                if (g.activeInHierarchy != active || c.destroyed) return;
                if (active) Wake(c);
                else
                {
                    if (c is Behaviour b) Switch(b, false);
                    routines.RemoveAll(r => r.owner == c);
                    if (c is ParticleSystem p) p.Stop();
                }
            }
            foreach (var child in g.transform.children.ToList())
                if (child.gameObject.activeSelf) Activate(child.gameObject, active);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj) doomed.Add((obj, Time.time + t));
        }

        static void DestroyNow(GameObject g)
        {
            if (g.destroyed) return;
            if (g.activeInHierarchy) { g.activeSelf = false; Activate(g, false); }
            g.transform.parent?.children.Remove(g.transform);
            Bury(g);
        }

        static void Bury(GameObject g)
        {
            foreach (var c in g.components.OfType<MonoBehaviour>().Where(b => b.awoken).ToList()) Send(c, "OnDestroy");
            foreach (Transform child in g.transform.children.ToList()) Bury(child.gameObject);
            Mark(g);
            objects.Remove(g);
        }

        static void DestroyNow(Component c)
        {
            if (c.destroyed) return;
            if (c is Behaviour b) Switch(b, false);
            if (c is MonoBehaviour m && m.awoken) Send(m, "OnDestroy");
            c.gameObject.components.Remove(c);
            c.destroyed = true;
            invokes.RemoveAll(i => i.target == c);
            routines.RemoveAll(r => r.owner == c);
        }

        static void Mark(GameObject g)
        {
            g.destroyed = true;
            foreach (var c in g.components) { c.destroyed = true; invokes.RemoveAll(i => i.target == c); routines.RemoveAll(r => r.owner == c); }
        }

        internal class Invocation { public MonoBehaviour target; public string method; public float time, rate; }

        internal static void Schedule(MonoBehaviour target, string method, float time, float rate)
        {
            invokes.Add(new Invocation { target = target, method = method, time = Time.time + time, rate = rate });
        }

        class Routine { public MonoBehaviour owner; public IEnumerator body; public int frame; public float until; }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Resume(new Routine { owner = owner, body = body });
            // The returned handle is a new, empty Coroutine tied to no routine; in Unity the
            // handle can be yielded to wait for that coroutine or passed to StopCoroutine.
            return new Coroutine();
        }

        static void Resume(Routine r)
        {
            routines.Remove(r);
            try { if (!r.body.MoveNext()) return; }
            catch (Exception e) { Debug.LogException(e); return; }
            if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) return;
            r.frame = frame;
            // Only a WaitForSeconds waits on game time here, and any other yielded value, such as
            // null or another coroutine, resumes the next frame; Unity makes a yielded coroutine
            // wait until that coroutine finishes.
            r.until = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            routines.Add(r);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        /// <summary>
        /// Any value is kept here, negative ones too; Unity's timeScale setter rejects values
        /// outside 0 to 100 with an error.
        /// </summary>
        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        internal static void Advance(float dt) { unscaledDeltaTime = dt; deltaTime = dt * timeScale; time += deltaTime; }
        internal static void Reset() { timeScale = 1; time = deltaTime = unscaledDeltaTime = 0; }
    }
}
