// Stand-in for the Unity engine's player loop (not a Unity API): scenes, the lifecycle calls
// (Awake, OnEnable, Start, Update, OnDisable, OnApplicationQuit), coroutines,
// Invoke by name and Destroy at the end of the frame. The player (player/) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal class SceneData
    {
        internal string name;
        internal readonly List<GameObject> roots = new List<GameObject>();
        internal SceneData(string name) { this.name = name; }
    }

    public static class EngineHost
    {
        internal static readonly SceneData ddolScene = new SceneData("DontDestroyOnLoad");
        internal static SceneData activeScene = new SceneData("");
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static string pendingScene;
        static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();
        static int buildDepth;
        static readonly List<GameObject> builtObjects = new List<GameObject>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Behaviour> startQueue = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static readonly Stopwatch clock = Stopwatch.StartNew();

        class InvokeEntry { internal MonoBehaviour target; internal string method; internal float at, rate; }

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        internal static float Realtime => (float)clock.Elapsed.TotalSeconds;

        // ---------------------------------------------------------------- scenes
        public static void RegisterScene(string name, Action build) => sceneBuilders[name] = build;

        internal static void RequestScene(string name, AsyncOperation op)
        {
            if (!sceneBuilders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            pendingScene = name;
            if (op != null) pendingOps.Add(op);
        }

        /// <summary>Runs build with the lifecycle held back, then wakes what it created, as a scene load does.</summary>
        public static void Build(Action build)
        {
            buildDepth++;
            try { build(); }
            finally { buildDepth--; }
            if (buildDepth > 0) return;
            List<GameObject> created = builtObjects.ToList();
            builtObjects.Clear();
            foreach (GameObject go in created)
                if (!go.destroyed && go.activeInHierarchy) WakeObject(go);
        }

        /// <summary>Turns an object built by the player into a prefab asset: outside every scene, never woken.</summary>
        public static GameObject MakePrefab(GameObject root)
        {
            root.sceneData?.roots.Remove(root);
            root.transform.parentTr?.children.Remove(root.transform);
            root.transform.parentTr = null;
            root.isAsset = true;
            SetScene(root, null);
            return root;
        }

        static void LoadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject root in activeScene.roots.ToList()) DestroyNow(root);
            activeScene = new SceneData(name);
            Build(sceneBuilders[name]);
            foreach (AsyncOperation op in pendingOps) op.isDone = true;
            pendingOps.Clear();
        }

        internal static IEnumerable<GameObject> Roots() => activeScene.roots.Concat(ddolScene.roots).Where(g => !g.destroyed).ToList();

        /// <summary>Every object of the loaded scenes, active or not, depth first.</summary>
        public static List<GameObject> AllObjects()
        {
            var list = new List<GameObject>();
            void Walk(GameObject g)
            {
                list.Add(g);
                foreach (Transform c in g.transform.children.ToList()) Walk(c.gameObject);
            }
            foreach (GameObject r in Roots()) Walk(r);
            return list;
        }

        internal static void AddRoot(GameObject go)
        {
            go.sceneData = activeScene;
            activeScene.roots.Add(go);
            if (buildDepth > 0) builtObjects.Add(go);
        }

        internal static void MoveToScene(GameObject go, SceneData scene)
        {
            go.sceneData?.roots.Remove(go);
            scene.roots.Add(go);
            SetScene(go, scene);
        }

        static void SetScene(GameObject go, SceneData scene)
        {
            go.sceneData = scene;
            foreach (Transform c in go.transform.children) SetScene(c.gameObject, scene);
        }

        internal static void Reparent(Transform t, Transform parent, int index)
        {
            GameObject go = t.gameObject;
            bool was = go.activeInHierarchy;
            if (t.parentTr != null) t.parentTr.children.Remove(t);
            else go.sceneData?.roots.Remove(go);
            t.parentTr = parent;
            if (parent != null)
            {
                parent.children.Add(t);
                go.isAsset = false;
                SetScene(go, parent.gameObject.sceneData);
            }
            else
            {
                go.sceneData = go.sceneData ?? activeScene;
                go.sceneData.roots.Add(go);
            }
            ActivationChanged(go, was);
        }

        // ---------------------------------------------------------------- lifecycle
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type t, string name)
        {
            if (methodCache.TryGetValue((t, name), out MethodInfo m)) return m;
            for (Type k = t; k != null && m == null; k = k.BaseType)
                m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 0);
            methodCache[(t, name)] = m;
            return m;
        }

        /// <summary>Calls a message method by name; an exception is logged and the frame goes on, as in Unity.</summary>
        internal static object Send(Component c, string method)
        {
            MethodInfo m = FindMethod(c.GetType(), method);
            if (m == null) return null;
            try { return m.Invoke(c, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return null;
        }

        internal static void ComponentAdded(Component c)
        {
            if (!(c is Behaviour b)) return;
            behaviours.Add(b);
            if (buildDepth == 0 && c.gameObject.activeInHierarchy) WakeBehaviour(b);
        }

        static void WakeObject(GameObject go)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList()) WakeBehaviour(b);
            foreach (Transform c in go.transform.children.ToList())
                if (c.gameObject.activeSelfFlag) WakeObject(c.gameObject);
        }

        static void WakeBehaviour(Behaviour b)
        {
            if (b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabledFlag && !b.onEnableCalled && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.onEnableCalled = true;
                Send(b, "OnEnable");
                if (!b.started && !startQueue.Contains(b)) startQueue.Add(b);
            }
        }

        static void DisableBehaviour(Behaviour b, bool deactivated)
        {
            if (!b.onEnableCalled) return;
            b.onEnableCalled = false;
            Send(b, "OnDisable");
            if (deactivated && b is MonoBehaviour mb) StopCoroutines(mb);
        }

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            if (buildDepth > 0 || go.isAsset && go.transform.parentTr == null) return;
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            if (now) WakeObject(go);
            else Deactivate(go);
        }

        static void Deactivate(GameObject go)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList()) DisableBehaviour(b, true);
            foreach (Transform c in go.transform.children.ToList()) Deactivate(c.gameObject);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (buildDepth > 0 || !b.go.activeInHierarchy) return;
            if (b.enabledFlag) WakeBehaviour(b);
            else DisableBehaviour(b, false);
        }

        // ---------------------------------------------------------------- frames
        /// <summary>Runs one frame of deltaTime seconds.</summary>
        public static void Step(float deltaTime)
        {
            if (pendingScene != null) LoadPendingScene();
            Time.Advance(deltaTime);
            Input.BeginFrame();

            foreach (Behaviour b in startQueue.ToList())
            {
                if (b.destroyed) { startQueue.Remove(b); continue; }
                if (!b.isActiveAndEnabled) continue;
                startQueue.Remove(b);
                if (b.started) continue;
                b.started = true;
                object r = Send(b, "Start");
                if (r is IEnumerator e && b is MonoBehaviour mb) StartCoroutine(mb, e);
            }

            // Update is the only per-frame message this stub sends. Unlike Unity, it never calls
            // FixedUpdate, LateUpdate or OnGUI on a behaviour.
            foreach (Behaviour b in behaviours.ToList())
                if (b.started && b.isActiveAndEnabled) Send(b, "Update");

            foreach (InvokeEntry inv in invokes.ToList())
            {
                if (!invokes.Contains(inv) || Time.time < inv.at) continue;
                if (inv.target.destroyed) { invokes.Remove(inv); continue; }
                if (inv.rate < 0) invokes.Remove(inv);
                else inv.at += Math.Max(inv.rate, 0.0001f);
                MethodInfo m = FindMethod(inv.target.GetType(), inv.method);
                if (m == null) { Debug.LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called."); continue; }
                Send(inv.target, inv.method);
            }

            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || co.owner.destroyed) { coroutines.Remove(co); continue; }
                if (Ready(co)) Advance(co);
                if (co.done) coroutines.Remove(co);
            }

            foreach (var d in destroyQueue.ToList())
                if (Time.time >= d.at) { destroyQueue.Remove(d); DestroyNow(d.obj); }
            Input.EndFrame();
        }

        /// <summary>Sends OnApplicationQuit to every live behaviour, as Unity does when the player closes.</summary>
        public static void Quit()
        {
            foreach (Behaviour b in behaviours.ToList())
                if (!b.destroyed && b.awoken) Send(b, "OnApplicationQuit");
        }

        // ---------------------------------------------------------------- coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            Advance(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == (object)owner)) co.done = true;
        }

        static bool Ready(Coroutine co)
        {
            switch (co.wait)
            {
                case null: return Time.frameCount >= co.frame;
                case WaitForSeconds _: return Time.time >= co.until;
                case WaitForSecondsRealtime _: return Realtime >= co.until;
                case WWW w: return w.isDone;
                case AsyncOperation op: return op.isDone;
                case Coroutine c: return c.done;
                // Any other yielded object, such as WaitForEndOfFrame or WaitForFixedUpdate,
                // resumes the coroutine on the next frame. In Unity, WaitForEndOfFrame resumes at
                // the end of the same frame, and WaitForFixedUpdate resumes after the next physics
                // step.
                default: return Time.frameCount >= co.frame;
            }
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = y;
                co.frame = Time.frameCount + 1;
                if (y is WaitForSeconds ws) co.until = Time.time + ws.seconds;
                if (y is WaitForSecondsRealtime wr) co.until = Realtime + wr.seconds;
                return;
            }
        }

        // ---------------------------------------------------------------- invoke
        internal static void AddInvoke(MonoBehaviour target, string method, float time, float rate) =>
            invokes.Add(new InvokeEntry { target = target, method = method, at = Time.time + time, rate = rate });

        internal static void CancelInvoke(MonoBehaviour target, string method) =>
            invokes.RemoveAll(i => i.target == (object)target && (method == null || i.method == method));

        // ---------------------------------------------------------------- destroy
        internal static void ScheduleDestroy(Object obj, float t) => destroyQueue.Add((obj, Time.time + t));

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform c in go.transform.children.ToList()) DestroyNow(c.gameObject);
                foreach (Component c in go.components.ToList()) DestroyComponent(c);
                if (go.transform.parentTr != null) go.transform.parentTr.children.Remove(go.transform);
                else go.sceneData?.roots.Remove(go);
                go.destroyed = true;
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            // A destroyed behaviour gets only OnDisable, and only when OnEnable had been called.
            // Unity also sends OnDestroy to a behaviour that was awoken, but this stub never sends
            // OnDestroy.
            if (c is Behaviour b)
            {
                DisableBehaviour(b, true);
                behaviours.Remove(b);
                startQueue.Remove(b);
                if (b is MonoBehaviour mb) { StopCoroutines(mb); CancelInvoke(mb, null); }
            }
            c.destroyed = true;
        }

        // ---------------------------------------------------------------- instantiate
        /// <summary>
        /// Clones an object with its children and components. Serialized fields are copied; references
        /// into the cloned hierarchy point into the clone; lists and arrays are copied; listeners added
        /// at run time are not.
        /// </summary>
        internal static Object Clone(Object original, Transform parent)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            buildDepth++;
            GameObject copy;
            try
            {
                copy = CloneTree(src, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)pair.Value, map);
            }
            finally { buildDepth--; }
            copy.name = src.name + "(Clone)";
            if (parent != null)
            {
                copy.transform.parentTr = parent;
                parent.children.Add(copy.transform);
                SetScene(copy, parent.gameObject.sceneData);
            }
            else
            {
                activeScene.roots.Add(copy);
                SetScene(copy, activeScene);
            }
            if (buildDepth > 0) builtObjects.Add(copy);
            else if (copy.activeInHierarchy) WakeObject(copy);
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var copy = new GameObject(src.name, true) { activeSelfFlag = src.activeSelfFlag };
            map[src] = copy;
            Transform st = src.transform, ct = copy.transform;
            map[st] = ct;
            ct.localPosition = st.localPosition;
            ct.localScale = st.localScale;
            ct.localRotation = st.localRotation;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = copy;
                copy.components.Add(n);
                if (n is Behaviour nb) { nb.enabledFlag = ((Behaviour)c).enabledFlag; behaviours.Add(nb); }
                map[c] = n;
            }
            foreach (Transform child in st.children)
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.parentTr = ct;
                ct.children.Add(cc.transform);
            }
            return copy;
        }

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            bool engineType = src.GetType().Assembly == typeof(Object).Assembly;
            for (Type t = src.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out object m) ? m : o;
                // Every UnityEvent field on the clone becomes a new empty event. Unity instead
                // copies the event's serialized persistent listeners into the clone, so listeners
                // set up before cloning still fire there.
                case Events.UnityEventBase e: return Activator.CreateInstance(e.GetType(), true);
                case Array a:
                    var arr = (Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++) arr.SetValue(Remap(arr.GetValue(i), map), i);
                    return arr;
                case IList list when v.GetType().IsGenericType:
                    var copy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object item in list) copy.Add(Remap(item, map));
                    return copy;
                // A field value that matches none of the cases above is shared with the original
                // by reference. This includes an instance of a serializable class and a
                // dictionary. Unity gives the clone its own copy of a serializable class instance,
                // and it does not copy a dictionary field; that field keeps whatever the clone's
                // own initializer gives it.
                default: return v;
            }
        }
    }
}
