// Stand-in for the Unity engine (not Unity): the host side — scenes, prefabs, frame loop, messages,
// coroutines, invokes, destroy, clone, input dispatch and the text screen. Not part of Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Field/type serialisation flags stand for Unity's [NonSerialized]/[Serializable] rules here.
#pragma warning disable SYSLIB0050

namespace UnityEngine
{
    public static class Host
    {
        internal class InvokeEntry { public MonoBehaviour owner; public string method; public double at; public float rate; }

        internal static List<GameObject> roots = new List<GameObject>();    // live roots, creation order
        internal static List<GameObject> assets = new List<GameObject>();   // objects built by Prefab
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Animator> animators = new List<Animator>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<InvokeEntry> invokes = new List<InvokeEntry>();
        static List<(Object obj, double at)> destroyQueue = new List<(Object, double)>();
        static List<AsyncOperation> asyncOps = new List<AsyncOperation>();
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        internal static int prefabDepth;
        static int buildDepth;
        static double timeD;
        static GameObject hovered;   // the object that the pointer entered last, null after its Exit

        public static List<Exception> Exceptions = new List<Exception>();
        public static bool QuitRequested;
        public static string CurrentScene;
        // Real milliseconds slept per frame in Run/RunUntil so other threads (sockets, HTTP) can deliver.
        public static int FrameSleepMs = 2;
        public static event Action OnReset;
        public static event Action<float> OnFrame;

        // True while a scene or prefab is being built: messages wait, UnityEvent listeners are persistent.
        public static bool Building { get { return buildDepth > 0 || prefabDepth > 0; } }

        // ---------- scenes and prefabs ----------

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered");
                return;
            }
            // Unlike Unity, where LoadScene takes effect in the next frame, the old non-persistent
            // roots are destroyed and the new scene is built at once, inside the caller's own
            // call.
            foreach (var r in roots.ToArray()) if (!r.dontDestroy) DestroyNow(r);
            CurrentScene = name;
            Build(build);
        }

        internal static AsyncOperation LoadSceneAsync(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered");
                return null;
            }
            var op = new AsyncOperation { sceneName = name };
            asyncOps.Add(op);
            return op;
        }

        // Runs build with messages held back; then Awake/OnEnable for everything new that is active.
        public static void Build(Action build)
        {
            buildDepth++;
            try { build(); }
            catch (Exception e) { Report(e); }
            finally { buildDepth--; }
            if (!Building) foreach (var r in roots.ToArray()) if (r.activeSelfField && !r.destroyed) WakeTree(r);
        }

        // A hierarchy that is an asset: not live, no messages, not found, not on the screen.
        public static GameObject Prefab(string name, Action<GameObject> build)
        {
            prefabDepth++;
            GameObject go = null;
            try { go = new GameObject(name); build(go); }
            catch (Exception e) { Report(e); }
            finally { prefabDepth--; }
            return go;
        }

        // ---------- frame loop ----------

        public static void Step(float dt)
        {
            Time.frameCount++;
            timeD += dt;
            Time.deltaTime = dt;
            Time.time = (float)timeD;
            RunAsyncOps();
            behaviours.RemoveAll(b => b.destroyed);
            animators.RemoveAll(a => a.destroyed);
            var snap = behaviours.ToArray();
            foreach (var mb in snap)
            {
                if (!mb.destroyed && mb.awoken && !mb.started && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator e) StartCoroutine(mb, e);
                }
            }
            // FixedUpdate runs exactly once per Step whatever dt is, unlike Unity, which runs it
            // zero or more times per frame on its fixed timestep.
            CallAll(snap, "FixedUpdate");
            CallAll(snap, "Update");
            RunCoroutines();
            RunInvokes();
            foreach (var a in animators.ToArray()) if (!a.destroyed && a.isActiveAndEnabled) a.Tick(dt);
            CallAll(snap, "LateUpdate");
            if (OnFrame != null)
                foreach (Action<float> h in OnFrame.GetInvocationList())
                {
                    try { h(dt); } catch (Exception e) { Report(e); }
                }
            RunDestroyQueue();
        }

        static void CallAll(MonoBehaviour[] snap, string msg)
        {
            foreach (var mb in snap)
                if (!mb.destroyed && mb.started && mb.isActiveAndEnabled && FindMethod(mb.GetType(), msg) != null) Call(mb, msg);
        }

        public static void Run(float seconds, float dt = 1 / 30f)
        {
            double end = timeD + seconds;
            while (timeD + dt * 0.5 < end)
            {
                Step(dt);
                if (FrameSleepMs > 0) Thread.Sleep(FrameSleepMs);
            }
        }

        // Steps until cond() is true (true) or the timeout passes in loop time or 3x in real time (false).
        public static bool RunUntil(Func<bool> cond, float timeoutSeconds, float dt = 1 / 30f)
        {
            var sw = Stopwatch.StartNew();
            double end = timeD + timeoutSeconds;
            while (true)
            {
                if (cond()) return true;
                if (timeD >= end - 1e-9 || sw.Elapsed.TotalSeconds > timeoutSeconds * 3 + 1) return false;
                Step(dt);
                if (FrameSleepMs > 0) Thread.Sleep(FrameSleepMs);
            }
        }

        public static void Reset()
        {
            foreach (var r in roots.ToArray()) DestroyNow(r);
            foreach (var a in assets.ToArray())
            {
                var all = new List<GameObject>();
                Subtree(a, all);
                foreach (var g in all) MarkDestroyed(g);
            }
            roots.Clear(); assets.Clear(); behaviours.Clear(); animators.Clear();
            coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); asyncOps.Clear(); scenes.Clear();
            timeD = 0; Time.time = 0; Time.deltaTime = 0; Time.frameCount = 0;
            buildDepth = 0; prefabDepth = 0;
            CurrentScene = null;
            hovered = null;
            QuitRequested = false;
            EventSystem.current = null;
            PlayerPrefs.Unload();
            Exceptions.Clear();
            OnReset?.Invoke();
        }

        internal static void Quit()
        {
            if (QuitRequested) return;
            QuitRequested = true;
            foreach (var mb in behaviours.ToArray())
                if (!mb.destroyed && mb.awoken) Call(mb, "OnApplicationQuit");
        }

        // Logs an exception as Unity does and keeps it in Exceptions.
        public static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        // ---------- messages ----------

        internal static MethodInfo FindMethod(Type type, string name)
        {
            var key = (type, name);
            if (methodCache.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
                if (m != null) break;
            }
            methodCache[key] = m;
            return m;
        }

        static object Call(MonoBehaviour mb, string name)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null); }
            catch (Exception e) { Report(e); return null; }
        }

        // Calls the method on every MonoBehaviour of the object (also disabled ones), if it is active.
        internal static void SendMessage(GameObject go, string method)
        {
            if (go == null || !go.activeInHierarchy) return;
            bool any = false;
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed && FindMethod(mb.GetType(), method) != null)
                {
                    any = true;
                    Call(mb, method);
                }
            }
            if (!any) Debug.LogError("SendMessage " + method + " has no receiver! (" + go.name + ")");
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.gameObject.live) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabledField && !mb.onEnabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.onEnabled = true;
                Call(mb, "OnEnable");
            }
        }

        static void WakeTree(GameObject go)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray()) if (c is MonoBehaviour mb) Wake(mb);
            foreach (var t in go.transform.children.ToArray())
                if (t.gameObject.activeSelfField) WakeTree(t.gameObject);
        }

        // The subtree has just become inactive: OnDisable, and its coroutines stop.
        static void SleepTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, x => true);
                    if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
                }
            }
            foreach (var t in go.transform.children.ToArray())
                if (t.gameObject.activeSelfField) SleepTree(t.gameObject);
        }

        internal static void ComponentAdded(Component c)
        {
            if (!c.gameObject.live) return;
            Register(c);
            if (!Building && c is MonoBehaviour mb && c.gameObject.activeInHierarchy) Wake(mb);
        }

        static void Register(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            else if (c is Animator a) animators.Add(a);
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.activeSelfField == value) return;
            bool was = go.live && go.activeInHierarchy;
            go.activeSelfField = value;
            if (!go.live) return;
            bool now = go.activeInHierarchy;
            if (was && !now) SleepTree(go);
            else if (!was && now && !Building) WakeTree(go);
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            b.enabledField = value;
            if (!(b is MonoBehaviour mb) || !mb.gameObject.live || !mb.awoken) return;
            if (value && !mb.onEnabled && mb.gameObject.activeInHierarchy) { mb.onEnabled = true; Call(mb, "OnEnable"); }
            else if (!value && mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
        }

        static void AttachRaw(Transform t, Transform p)
        {
            var go = t.gameObject;
            if (t.parentField != null) t.parentField.children.Remove(t);
            else { roots.Remove(go); assets.Remove(go); }
            t.parentField = p;
            if (p != null) p.children.Add(t);
            else if (go.live) roots.Add(go);
            else assets.Add(go);
        }

        internal static void Reparent(Transform t, Transform p, bool worldPositionStays)
        {
            if (p == t.parentField) return;
            var go = t.gameObject;
            bool was = go.live && go.activeInHierarchy;
            var pos = t.position;
            var euler = t.eulerAngles;
            AttachRaw(t, p);
            if (worldPositionStays) { t.position = pos; t.eulerAngles = euler; }
            if (!go.live) return;
            bool now = go.activeInHierarchy;
            if (was && !now) SleepTree(go);
            else if (!was && now && !Building) WakeTree(go);
        }

        internal static void MarkDontDestroy(Object obj)
        {
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parentField != null)
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
            else go.dontDestroy = true;
        }

        // ---------- coroutines and invokes ----------

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!mb.gameObject.live || !mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            return StartRaw(mb, routine);
        }

        static Coroutine StartRaw(MonoBehaviour mb, IEnumerator routine)
        {
            var co = new Coroutine { owner = mb, root = routine, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            if (co.done) return;
            co.lastFrame = Time.frameCount;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Report(e); Finish(co, false); return; }
            if (co.done) return;
            if (!more) { Finish(co, true); return; }
            var y = co.routine.Current;
            co.wait = y;
            switch (y)
            {
                case WaitForSeconds w: co.resumeAt = (float)(timeD + w.seconds); break;
                case Coroutine c:
                    if (c.done) co.wait = null; else c.waiter = co;
                    break;
                case CustomYieldInstruction _: break;
                case AsyncOperation _: break;
                case IEnumerator e:
                    var child = StartRaw(co.owner, e);
                    if (child.done) co.wait = null;
                    else { child.waiter = co; co.wait = child; }
                    break;
                default: co.wait = null; break;
            }
        }

        static void Finish(Coroutine co, bool resumeWaiter)
        {
            co.done = true;
            coroutines.Remove(co);
            var w = co.waiter;
            co.waiter = null;
            if (resumeWaiter && w != null && !w.done) Advance(w);
        }

        internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> which)
        {
            foreach (var co in coroutines.ToArray())
                if (co.owner == mb && which(co)) { co.done = true; coroutines.Remove(co); }
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || co.lastFrame == Time.frameCount) continue;
                if (co.owner.destroyed) { co.done = true; coroutines.Remove(co); continue; }
                bool ready;
                try
                {
                    switch (co.wait)
                    {
                        case null: ready = true; break;
                        case WaitForSeconds _: ready = Time.time + 1e-4f >= co.resumeAt; break;
                        case Coroutine _: ready = false; break;
                        case CustomYieldInstruction c: ready = !c.keepWaiting; break;
                        case AsyncOperation a: ready = a.isDone; break;
                        default: ready = true; break;
                    }
                }
                catch (Exception e) { Report(e); co.done = true; coroutines.Remove(co); continue; }
                if (ready) Advance(co);
            }
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate)
        {
            invokes.Add(new InvokeEntry { owner = mb, method = method, at = timeD + time, rate = rate });
        }

        static void RunInvokes()
        {
            foreach (var e in invokes.ToArray())
            {
                if (!invokes.Contains(e)) continue;
                if (e.owner.destroyed) { invokes.Remove(e); continue; }
                if (timeD + 1e-4 < e.at) continue;
                if (e.rate < 0) invokes.Remove(e);
                else e.at = e.rate > 0 ? e.at + e.rate : timeD;
                if (FindMethod(e.owner.GetType(), e.method) == null)
                    Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
                else Call(e.owner, e.method);
            }
        }

        static void RunAsyncOps()
        {
            foreach (var op in asyncOps.ToArray())
            {
                // Nothing loads in the background, unlike Unity: progress only rises by 0.3 per
                // Step, capped at 0.9 (0.3, 0.6, then 0.9 on the third Step). The whole scene is
                // then built synchronously inside that Step through LoadScene, if activation is
                // allowed.
                op.progress = Math.Min(0.9f, op.progress + 0.3f);
                if (op.progress >= 0.9f && op.allowSceneActivation)
                {
                    asyncOps.Remove(op);
                    LoadScene(op.sceneName);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
        }

        // ---------- destroy ----------

        internal static void QueueDestroy(Object obj, float delay = 0)
        {
            if (obj == null) return;
            destroyQueue.Add((obj, timeD + delay));
        }

        static void RunDestroyQueue()
        {
            var due = destroyQueue.FindAll(d => d.at <= timeD + 1e-6);
            destroyQueue.RemoveAll(d => d.at <= timeD + 1e-6);
            foreach (var d in due) DestroyNow(d.obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Transform t) Debug.LogError("Destroying the transform component is not allowed.");
            else if (obj is Component c) DestroyComponent(c);
            else obj.destroyed = true;
        }

        static void Subtree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (var t in go.transform.children) Subtree(t.gameObject, into);
        }

        static void DestroyGameObject(GameObject go)
        {
            var all = new List<GameObject>();
            Subtree(go, all);
            foreach (var g in all)
                foreach (var c in g.components.ToArray())
                    if (c is MonoBehaviour mb && mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
            foreach (var g in all)
                foreach (var c in g.components.ToArray())
                    if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
            if (go.destroyed) return;
            var t = go.transform;
            if (t.parentField != null) t.parentField.children.Remove(t);
            else { roots.Remove(go); assets.Remove(go); }
            foreach (var g in all) MarkDestroyed(g);
        }

        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            foreach (var c in g.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb) Forget(mb);
            }
        }

        static void Forget(MonoBehaviour mb)
        {
            StopCoroutines(mb, x => true);
            invokes.RemoveAll(i => i.owner == mb);
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
                if (mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
                Forget(mb);
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        // ---------- find ----------

        // The object and its descendants, depth first; inactive subtrees skipped unless asked.
        internal static IEnumerable<GameObject> Walk(GameObject go, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) yield break;
            var stack = new Stack<GameObject>();
            stack.Push(go);
            while (stack.Count > 0)
            {
                var g = stack.Pop();
                if (g.destroyed) continue;
                yield return g;
                var ch = g.transform.children;
                for (int i = ch.Count - 1; i >= 0; i--)
                    if (includeInactive || ch[i].gameObject.activeSelfField) stack.Push(ch[i].gameObject);
            }
        }

        static IEnumerable<GameObject> AllLive(bool includeInactive)
        {
            foreach (var r in roots.ToArray())
                foreach (var g in Walk(r, includeInactive)) yield return g;
        }

        internal static List<Object> FindAll(Type type, bool includeInactive)
        {
            var l = new List<Object>();
            foreach (var g in AllLive(includeInactive))
            {
                if (type.IsInstanceOfType(g)) l.Add(g);
                foreach (var c in g.components) if (!c.destroyed && type.IsInstanceOfType(c)) l.Add(c);
            }
            return l;
        }

        // A plain name: the first in hierarchy order, an active one before an inactive one. "A/B/C": an
        // object C whose parents are B then A (a leading "/" means A is a root).
        internal static GameObject FindObject(string path, bool includeInactive)
        {
            if (string.IsNullOrEmpty(path)) return null;
            GameObject inactive = null;
            bool rooted = path.StartsWith("/");
            var parts = path.Trim('/').Split('/');
            foreach (var g in AllLive(includeInactive))
            {
                if (g.name != parts[parts.Length - 1]) continue;
                var t = g.transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.parentField;
                    ok = t != null && t.gameObject.name == parts[i];
                }
                if (ok && rooted && t.parentField != null) ok = false;
                if (ok && g.activeInHierarchy) return g;
                if (ok && inactive == null) inactive = g;
            }
            return inactive;
        }

        // Live objects, inactive ones included.
        public static GameObject Find(string nameOrPath) { return FindObject(nameOrPath, true); }

        // ---------- clone ----------

        internal static Object Clone(Object original, Transform parent, bool setPos, Vector3 pos, Quaternion rot, bool worldPositionStays = false)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            if (srcGo == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var root = CloneTree(srcGo, map);
            root.name = srcGo.name + "(Clone)";
            foreach (var kv in map)
            {
                if (kv.Key is Component c)
                {
                    CopyFields(c, kv.Value, map);
                    if (c is Animator a) ((Animator)kv.Value).CopyClips(a);
                }
            }
            if (parent != null)
            {
                var world = root.transform.position;
                AttachRaw(root.transform, parent);
                if (worldPositionStays && !setPos) root.transform.position = world;
            }
            if (setPos) { root.transform.position = pos; root.transform.rotation = rot; }
            if (root.live && !Building) WakeTree(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name);
            go.activeSelfField = src.activeSelfField;
            go.tag = src.tag;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(n);
                map[c] = n;
                if (go.live) Register(n);
            }
            foreach (var t in src.transform.children.ToArray())
            {
                var child = CloneTree(t.gameObject, map);
                AttachRaw(child.transform, go.transform);
            }
            return go;
        }

        static readonly Assembly engine = typeof(Host).Assembly;

        // Unity's serialisation, roughly: public or [SerializeField] fields of serialisable types;
        // engine types copy all their fields except [NonSerialized] ones.
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour)) continue;
                bool builtin = t.Assembly == engine;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                    if (!builtin)
                    {
                        if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
                        if (!Serializable(f.FieldType)) continue;
                    }
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && SerializableElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableElement(t.GetGenericArguments()[0]);
            return SerializableElement(t);
        }

        static bool SerializableElement(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.IsArray || t.IsGenericType || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Assembly != engine && (t.Namespace ?? "").StartsWith("System")) return false;
            return IsSerializableType(t);
        }

        static bool IsSerializableType(Type t) { return (t.Attributes & TypeAttributes.Serializable) != 0; }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case UnityEventBase ev:
                    var ne = (UnityEventBase)Activator.CreateInstance(ev.GetType(), true);
                    ne.CopyPersistent(ev, x => map.TryGetValue((Object)x, out var mx) ? mx : x);
                    return ne;
                case string _: return v;
                case AnimationCurve c: return new AnimationCurve((Keyframe[])c.keys.Clone());
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                    return na;
            }
            var t = v.GetType();
            if (t.IsValueType) return v;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) nl.Add(CopyValue(x, map));
                return nl;
            }
            if (t.Assembly != engine && IsSerializableType(t) && !(t.Namespace ?? "").StartsWith("System") && !typeof(Delegate).IsAssignableFrom(t))
            {
                var n = Activator.CreateInstance(t, true);
                CopyFields(v, n, map);
                return n;
            }
            return v;
        }

        // ---------- input and screen ----------

        internal static bool GroupsAllowInteraction(GameObject go)
        {
            for (var t = go.transform; t != null; t = t.parentField)
                foreach (var c in t.gameObject.components)
                    if (c is CanvasGroup g && g.enabledField && !g.interactable) return false;
            return true;
        }

        static bool GroupsAllowRaycast(GameObject go)
        {
            for (var t = go.transform; t != null; t = t.parentField)
                foreach (var c in t.gameObject.components)
                    if (c is CanvasGroup g && g.enabledField && !g.blocksRaycasts) return false;
            return true;
        }

        static bool Receives(Component c, bool hiddenToo = false)
        {
            return !c.destroyed && (hiddenToo || !(c is Behaviour b) || b.isActiveAndEnabled);
        }

        // The object itself, or its nearest ancestor, that has a receiving component of the kind.
        static GameObject HandlerTarget(GameObject go, Func<Component, bool> kind, bool hiddenToo = false)
        {
            for (var t = go.transform; t != null; t = t.parentField)
                foreach (var c in t.gameObject.components)
                    if (Receives(c, hiddenToo) && kind(c)) return t.gameObject;
            return null;
        }

        static PointerEventData Pointer(GameObject target, bool right)
        {
            return new PointerEventData(EventSystem.current)
            {
                button = right ? PointerEventData.InputButton.Right : PointerEventData.InputButton.Left,
                pointerPress = target,
                pointerEnter = target,
            };
        }

        // A pointer click: OnPointerClick on the object's handlers (or its nearest ancestor's, as the
        // EventSystem bubbles); a left click also presses an interactable Button and flips a Toggle.
        // As with a mouse, the pointer enters the object first when it is not already on it.
        public static bool Click(GameObject go, bool right = false)
        {
            if (go == null || !go.live || !go.activeInHierarchy || !GroupsAllowRaycast(go)) return false;
            if (go != hovered) Enter(go);
            var target = HandlerTarget(go, c => c is IPointerClickHandler || c is Button || c is Toggle);
            if (target == null) return false;
            var ped = Pointer(target, right);
            foreach (var c in target.components.ToArray())
            {
                if (!Receives(c)) continue;
                try
                {
                    if (c is IPointerClickHandler h) h.OnPointerClick(ped);
                    if (!right && c is Button b && b.IsInteractable()) b.onClick.Invoke();
                    if (!right && c is Toggle tg && tg.IsInteractable()) tg.isOn = !tg.isOn;
                }
                catch (Exception e) { Report(e); }
            }
            return true;
        }

        // The object entered before gets its exit first, unless the new one lies inside it; it gets it
        // even when it was hidden meanwhile (a lobby icon under a game), as the pointer has left it.
        public static bool Enter(GameObject go)
        {
            var t = go == null ? null : go.transform;
            while (t != null && t.gameObject != hovered) t = t.parentField;
            if (hovered != null && t == null) Pointer<IPointerExitHandler>(hovered, (h, p) => h.OnPointerExit(p), true);
            hovered = go;
            return Pointer<IPointerEnterHandler>(go, (h, p) => h.OnPointerEnter(p));
        }

        public static bool Exit(GameObject go)
        {
            if (go == hovered) hovered = null;
            return Pointer<IPointerExitHandler>(go, (h, p) => h.OnPointerExit(p));
        }

        static bool Pointer<T>(GameObject go, Action<T, PointerEventData> send, bool hiddenToo = false)
        {
            if (go == null || !go.live || !(hiddenToo || go.activeInHierarchy)) return false;
            // Enter and exit reach only the nearest object that has a handler of the kind. Unity's
            // EventSystem sends them to each object in the chain up to the common ancestor.
            var target = HandlerTarget(go, c => c is T, hiddenToo);
            if (target == null) return false;
            var ped = Pointer(target, false);
            foreach (var c in target.components.ToArray())
            {
                if (!Receives(c, hiddenToo) || !(c is T h)) continue;
                try { send(h, ped); } catch (Exception e) { Report(e); }
            }
            return true;
        }

        // Types into the InputField on the object (or under it): sets text, then onEndEdit.
        public static bool Type(GameObject go, string text)
        {
            if (go == null || !go.live || !go.activeInHierarchy) return false;
            var f = go.GetComponent<InputField>() ?? go.GetComponentInChildren<InputField>();
            if (f == null || !f.isActiveAndEnabled || !f.IsInteractable()) return false;
            try
            {
                f.text = text;
                f.onEndEdit.Invoke(f.text);
            }
            catch (Exception e) { Report(e); }
            return true;
        }

        // The screen: texts of enabled Texts on active objects, hierarchy order, empty ones skipped;
        // a subtree under a CanvasGroup with alpha 0 is not shown.
        public static List<string> ScreenTexts()
        {
            var l = new List<string>();
            foreach (var r in roots.ToArray()) CollectTexts(r, l);
            return l;
        }

        static void CollectTexts(GameObject go, List<string> l)
        {
            if (!go.activeSelfField || go.destroyed) return;
            foreach (var c in go.components)
                if (c is CanvasGroup g && g.enabledField && g.alpha <= 0f) return;
            foreach (var c in go.components)
                if (c is Text t && t.enabledField && !t.destroyed && !string.IsNullOrEmpty(t.text)) l.Add(t.text);
            foreach (var t in go.transform.children.ToArray()) CollectTexts(t.gameObject, l);
        }
    }
}
