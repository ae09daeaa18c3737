// Stand-in for the Unity engine (UnityEngine.dll): the player loop.
// Not a Unity type: this is the part that the host (and the tests) drive. One Step() is one frame of 1/60 s:
// scene loads, Start, FixedUpdate + physics, Update, coroutines, animators, LateUpdate, OnGUI, deferred destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float time)> s_destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
        static int s_deferDepth, s_assetDepth;
        static bool s_dirty;

        /// <summary>Everything the game logs (Debug.Log and exceptions) goes here.</summary>
        public static event Action<string> Logged;
        public static int ExceptionCount { get; private set; }
        public static Exception LastException { get; private set; }

        internal static void Log(string line) => Logged?.Invoke(line);
        internal static void LogException(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            ExceptionCount++;
            LastException = e;
            Log(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        /// <summary>Drops every object without messages and resets time and input, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (var go in s_objects) { go.m_destroyed = true; foreach (var c in go.m_components) c.m_destroyed = true; }
            s_objects.Clear(); s_behaviours.Clear(); s_coroutines.Clear(); s_destroyQueue.Clear();
            s_deferDepth = 0; s_assetDepth = 0;
            ExceptionCount = 0; LastException = null;
            Time.Reset();
            Input.Reset();
            GUI.Reset();
            SceneManagement.SceneManager.Reset();
        }

        /// <summary>Builds an asset (a prefab): its objects are not live, get no messages and are only cloned.</summary>
        public static T BuildAsset<T>(Func<T> build)
        {
            s_assetDepth++;
            try { return build(); } finally { s_assetDepth--; }
        }
        public static bool BuildingAsset => s_assetDepth > 0;

        /// <summary>Creates objects without messages; Awake/OnEnable follow for all of them at the end, as at a scene load.</summary>
        public static void Deferred(Action build)
        {
            s_deferDepth++;
            try { build(); }
            finally
            {
                s_deferDepth--;
                if (s_deferDepth == 0) foreach (var go in s_objects.ToArray()) if (go.transform.m_parent == null) RefreshActivation(go);
            }
        }

        internal static IEnumerable<GameObject> LiveObjects() => s_objects.Where(g => !g.m_destroyed);

        internal static void Register(GameObject go)
        {
            if (s_assetDepth > 0) { go.m_isAsset = true; return; }
            go.m_scene = SceneManagement.SceneManager.SceneForNewObject;
            s_objects.Add(go);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c.m_isAsset) return;
            if (c is MonoBehaviour mb) s_behaviours.Add(mb);
            if (s_deferDepth == 0 && c is Behaviour) RefreshComponent(c, c.gameObject.activeInHierarchy);
        }

        // ---------------- activation ----------------
        internal static void RefreshActivation(GameObject go)
        {
            if (s_deferDepth > 0 || go.m_isAsset || go.m_destroyed) return;
            bool active = go.activeInHierarchy;
            foreach (var c in go.m_components.ToArray())
            {
                if (go.m_destroyed) return;
                RefreshComponent(c, go.activeInHierarchy);
                if (!active && c is MonoBehaviour mb) StopAll(mb);
            }
            foreach (var ch in go.transform.m_children.ToArray()) RefreshActivation(ch.gameObject);
        }

        internal static void RefreshBehaviour(Behaviour b)
        {
            if (s_deferDepth > 0 || b.m_isAsset || b.m_gameObject == null) return;
            RefreshComponent(b, b.gameObject.activeInHierarchy);
        }

        static void RefreshComponent(Component c, bool active)
        {
            if (c.m_destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (active && !mb.m_awoken) { mb.m_awoken = true; Send(mb, "Awake", null); }
                bool should = mb.gameObject.activeInHierarchy && mb.m_enabled && !mb.m_destroyed;
                if (should && !mb.m_onEnabled) { mb.m_onEnabled = true; Send(mb, "OnEnable", null); }
                else if (!should && mb.m_onEnabled) { mb.m_onEnabled = false; Send(mb, "OnDisable", null); }
            }
            else if (c is Animator an) an.SetLive(active && an.m_enabled);
        }

        // ---------------- messages ----------------
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (s_methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && !x.IsGenericMethodDefinition);
            s_methods[(type, name)] = m;
            return m;
        }

        /// <summary>Sends a message by name, as Unity does: any visibility, IEnumerator results run as coroutines.</summary>
        internal static bool Send(MonoBehaviour mb, string name, object[] args)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m == null) return false;
            try
            {
                var ps = m.GetParameters();
                object[] a = ps.Length == 0 ? null : args != null && args.Length == ps.Length ? args : ps.Select((p, i) => args != null && i < args.Length ? args[i] : p.DefaultValue).ToArray();
                var r = m.Invoke(mb, a);
                if (r is IEnumerator e) StartCoroutine(mb, e);
            }
            catch (Exception e) { LogException(e); }
            return true;
        }

        static void SendAll(string name)
        {
            foreach (var mb in s_behaviours.ToArray())
                if (mb.m_onEnabled && mb.m_started && !mb.m_destroyed && FindMethod(mb.GetType(), name) != null)
                    Send(mb, name, null);
        }

        // ---------------- the frame ----------------
        public static void Frames(int n) { for (int i = 0; i < n; i++) Step(); }

        /// <summary>One frame; contacts (the host's, or a test's) are reported after the physics step, as in Unity.</summary>
        public static void Step(Action contacts = null)
        {
            SceneManagement.SceneManager.ProcessLoads();
            Time.BeginFrame();
            RunStarts();
            // FixedUpdate and the Rigidbody2D step run exactly once per frame here, unlike Unity,
            // which runs them zero or more times a frame to keep pace with fixedDeltaTime.
            SendAll("FixedUpdate");
            foreach (var rb in Components<Rigidbody2D>()) rb.Simulate(Time.fixedDeltaTime);
            contacts?.Invoke();
            SendAll("Update");
            RunStarts();
            RunCoroutines();
            foreach (var an in Components<Animator>()) an.Advance(Time.deltaTime);
            SendAll("LateUpdate");
            GUI.BeginFrame();
            SendAll("OnGUI");
            GUI.EndFrame();
            ProcessDestroys();
            Input.EndFrame();
        }

        static IEnumerable<T> Components<T>() where T : Component
        {
            foreach (var go in s_objects.ToArray())
                if (!go.m_destroyed && go.activeInHierarchy)
                    foreach (var c in go.m_components.ToArray()) if (c is T t && !c.m_destroyed) yield return t;
        }

        static void RunStarts()
        {
            for (int guard = 0; guard < 10; guard++)
            {
                var pending = s_behaviours.Where(mb => mb.m_onEnabled && !mb.m_started && !mb.m_destroyed).ToArray();
                if (pending.Length == 0) return;
                foreach (var mb in pending)
                {
                    if (!mb.m_onEnabled || mb.m_started) continue;
                    mb.m_started = true;
                    Send(mb, "Start", null);
                }
            }
        }

        // ---------------- coroutines ----------------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Log($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { m_owner = owner, m_root = routine };
            co.m_stack.Push(routine);
            s_coroutines.Add(co);
            owner.m_coroutines.Add(co);
            Resume(co);
            return co;
        }

        internal static IEnumerator InvokeLater(MonoBehaviour mb, string name, float t)
        {
            yield return new WaitForSeconds(t);
            Send(mb, name, null);
        }

        static void StopAll(MonoBehaviour mb) { foreach (var c in mb.m_coroutines) c.m_stopped = true; }

        static void RunCoroutines()
        {
            foreach (var co in s_coroutines.ToArray())
            {
                if (Finished(co)) continue;
                if (co.m_lastFrame == Time.frameCount || !Ready(co)) continue;
                Resume(co);
            }
            foreach (var co in s_coroutines.Where(Finished).ToArray()) { s_coroutines.Remove(co); co.m_owner.m_coroutines.Remove(co); co.m_done = true; }
        }

        static bool Finished(Coroutine co) => co.m_done || co.m_stopped || co.m_owner.m_destroyed;

        static bool Ready(Coroutine co)
        {
            switch (co.m_wait)
            {
                case WaitForSeconds w: return Time.time >= co.m_waitUntil - 1e-5f;
                case CustomYieldInstruction c: return !c.keepWaiting;
                case Coroutine other: return other.m_done || other.m_stopped || other.m_owner.m_destroyed;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        static void Resume(Coroutine co)
        {
            while (true)
            {
                if (co.m_stopped || co.m_owner.m_destroyed) return;
                var top = co.m_stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); co.m_done = true; return; }
                if (!more)
                {
                    co.m_stack.Pop();
                    if (co.m_stack.Count == 0) { co.m_done = true; return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co.m_stack.Push(nested); continue; }
                co.m_wait = y;
                if (y is WaitForSeconds w) co.m_waitUntil = Time.time + w.m_seconds;
                co.m_lastFrame = Time.frameCount;
                return;
            }
        }

        // ---------------- destroy ----------------
        internal static void QueueDestroy(Object obj, float t) => s_destroyQueue.Add((obj, Time.time + t));

        static void ProcessDestroys()
        {
            var due = s_destroyQueue.Where(d => d.time <= Time.time + 1e-5f).ToArray();
            s_destroyQueue.RemoveAll(d => d.time <= Time.time + 1e-5f);
            foreach (var d in due) if (d.obj) DestroyNow(d.obj);
            if (s_dirty) { s_objects.RemoveAll(g => g.m_destroyed); s_behaviours.RemoveAll(b => b.m_destroyed); s_dirty = false; }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed) return;
            s_dirty = true;
            // Destroying a Transform here destroys its whole GameObject, unlike Unity, which
            // refuses to destroy a Transform and logs an error instead.
            if (obj is GameObject go)
            {
                go.transform.m_parent?.m_children.Remove(go.transform);
                DestroyTree(go);
            }
            else if (obj is Transform tr) DestroyNow(tr.gameObject);
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.m_gameObject?.m_components.Remove(c);
            }
            else obj.m_destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var c in go.m_components.ToArray()) DestroyComponent(c);
            foreach (var ch in go.transform.m_children.ToArray()) DestroyTree(ch.gameObject);
            go.m_destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_destroyed) return;
            if (c is MonoBehaviour mb)
            {
                StopAll(mb);
                if (mb.m_onEnabled) { mb.m_onEnabled = false; Send(mb, "OnDisable", null); }
                if (mb.m_awoken) Send(mb, "OnDestroy", null);
            }
            c.m_destroyed = true;
        }

        /// <summary>Destroys every live object for which the test holds (a scene unload or a single load).</summary>
        internal static void DestroyWhere(Func<GameObject, bool> test)
        {
            foreach (var go in s_objects.ToArray())
                if (!go.m_destroyed && go.transform.m_parent == null && test(go)) DestroyNow(go);
            s_objects.RemoveAll(g => g.m_destroyed); s_behaviours.RemoveAll(b => b.m_destroyed);
        }

        // ---------------- Instantiate ----------------
        internal static Object Clone(Object original, Vector3? pos, Quaternion? rot, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                Serialization.CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone = null;
            s_deferDepth++;
            try
            {
                clone = CloneTree(srcGo, map);
                foreach (var kv in map.ToArray())
                    if (kv.Key is Component) Serialization.CopyFields(kv.Key, kv.Value, map);
                clone.name = srcGo.name + "(Clone)";
                if (parent != null) clone.transform.SetParent(parent, false);
                if (pos.HasValue) clone.transform.position = pos.Value;
                if (rot.HasValue) clone.transform.rotation = rot.Value;
            }
            finally { s_deferDepth--; }
            if (s_deferDepth == 0) RefreshActivation(clone);
            return original is GameObject ? clone : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = src.transform is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            go.m_activeSelf = src.m_activeSelf; go.tag = src.tag; go.layer = src.layer;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_gameObject = go;
                go.m_components.Add(nc);
                map[c] = nc;
                ComponentAdded(nc);
            }
            foreach (var ch in src.transform.m_children)
            {
                if (ch.m_destroyed) continue;
                var cc = CloneTree(ch.gameObject, map);
                cc.transform.m_parent = go.transform;
                go.transform.m_children.Add(cc.transform);
            }
            return go;
        }
    }
}
