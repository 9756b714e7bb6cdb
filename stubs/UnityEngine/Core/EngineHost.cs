// Stand-in for the Unity engine: the host's frame loop (scenes, prefab assets, messages, coroutines, Invoke, Destroy).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> _objects = new List<GameObject>();
        static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> _invokes = new List<InvokeEntry>();
        static readonly List<(Object obj, double due)> _destroyQueue = new List<(Object, double)>();
        static List<MonoBehaviour> _pending = new List<MonoBehaviour>();
        static int _batchDepth;
        internal static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        static bool _inFrame, _loading;
        static string _pendingScene;
        internal static string _activeScene = "";
        const double Eps = 1e-6;

        sealed class InvokeEntry
        {
            public MonoBehaviour mb;
            public string method;
            public double due;
            public float rate;
            public bool done;
        }

        // Set by Application.Quit.
        public static bool QuitRequested { get; set; }

        // Fresh engine: every object destroyed (DontDestroyOnLoad ones too), time 0, timeScale 1.
        // Scene builders and prefab assets stay registered unless forgetAssets.
        public static void Reset(bool forgetAssets = false)
        {
            _batchDepth = 0;
            _pending.Clear();
            // OnDestroy may create objects again (a singleton's Instance): repeat a few times.
            for (int pass = 0; pass < 5; pass++)
                foreach (GameObject go in _objects.ToArray())
                    if (!go._destroyed && go._transform._parent == null && (forgetAssets || !go._prefabAsset)) DestroyNow(go);
            _objects.RemoveAll(g => g._destroyed);
            _behaviours.Clear();
            foreach (GameObject go in _objects)
                foreach (Component c in go._components) if (c is MonoBehaviour mb) _behaviours.Add(mb);
            _coroutines.Clear();
            _invokes.Clear();
            _destroyQueue.Clear();
            if (forgetAssets)
            {
                _scenes.Clear();
                Resources._cache.Clear();
            }
            _inFrame = _loading = false;
            _pendingScene = null;
            _activeScene = "";
            Time._time = Time._unscaledTime = 0;
            Time._deltaTime = Time._unscaledDeltaTime = 0f;
            Time._timeScale = 1f;
            Time._frameCount = 0;
            Input._mousePending = Input._mouseDown = false;
            QuitRequested = false;
            EngineHooks.Reset?.Invoke();
        }

        public static void RegisterScene(string name, Action build) => _scenes[name] = build;

        // A prefab asset: a hierarchy outside the scene that gets no messages and is never found; Instantiate clones it.
        public static GameObject BuildPrefab(string name, Action<GameObject> build)
        {
            GameObject root = new GameObject(name) { _prefabAsset = true };
            BeginBatch();
            try { build?.Invoke(root); }
            finally { EndBatch(); }
            return root;
        }

        // Input.GetMouseButtonDown(0) is true during the next frame.
        public static void PressMouse() => Input._mousePending = true;

        public static void Run(float seconds, float dt = 0.02f)
        {
            int n = (int)Math.Ceiling(seconds / dt - 1e-4);
            for (int i = 0; i < n; i++) Step(dt);
        }

        public static void Step(float dt)
        {
            _inFrame = true;
            try
            {
                Time._frameCount++;
                Time._unscaledDeltaTime = dt;
                // deltaTime is dt times timeScale with no upper limit, unlike Unity's
                // maximumDeltaTime cap. The physics hook below likewise runs exactly once per Step
                // with this scaled delta, not on Unity's fixed timestep.
                Time._deltaTime = dt * Time._timeScale;
                Time._time += Time._deltaTime;
                Time._unscaledTime += dt;
                Input._mouseDown = Input._mousePending;
                Input._mousePending = false;
                RunDestroys();

                MonoBehaviour[] snapshot = _behaviours.ToArray();
                foreach (MonoBehaviour mb in snapshot)
                {
                    if (!mb._live || mb._started || mb._destroyed) continue;
                    mb._started = true;
                    Func<MonoBehaviour, object> start = mb.Msgs.Start;
                    if (start == null) continue;
                    try { if (start(mb) is IEnumerator e) mb.StartCoroutine(e); }
                    catch (Exception ex) { Debug.LogException(ex); }
                }
                // As in Unity, Start runs before the physics step of an object's first frame.
                EngineHooks.Physics?.Invoke(Time._deltaTime);
                foreach (MonoBehaviour mb in snapshot)
                    if (mb._live && mb._started && !mb._destroyed) Messages.Call(mb.Msgs.Update, mb);

                RunCoroutines();
                RunInvokes();

                EngineHooks.Tweens?.Invoke(Time._deltaTime, Time._unscaledDeltaTime);
                EngineHooks.Animators?.Invoke(Time._deltaTime, Time._unscaledDeltaTime);
                foreach (MonoBehaviour mb in _behaviours.ToArray())
                    if (mb._live && mb._started && !mb._destroyed) Messages.Call(mb.Msgs.LateUpdate, mb);

                RunDestroys();
                Input._mouseDown = false;
            }
            finally { _inFrame = false; }
            if (_pendingScene != null) LoadScene(_pendingScene);
            Compact();
        }

        // ---- scenes ----
        internal static void LoadScene(string name)
        {
            // Outside a frame the scene is built at once. During a frame or another load, it is
            // built when that finishes, still within the same Step or LoadScene call, whereas
            // Unity completes LoadScene in a later frame.
            if (_inFrame || _loading) { _pendingScene = name; return; }
            _pendingScene = null;
            if (!_scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            _loading = true;
            try
            {
                foreach (GameObject go in _objects.ToArray())
                    if (!go._destroyed && go._transform._parent == null && !go._prefabAsset && !go._dontDestroy) DestroyNow(go);
                _activeScene = name;
                BeginBatch();
                try { build(); }
                finally { EndBatch(); }
                RunDestroys();
                SceneManagement.SceneManager.RaiseLoaded();
            }
            finally { _loading = false; }
            Compact();
            if (_pendingScene != null) LoadScene(_pendingScene);
        }

        // ---- activation: Awake, OnEnable, OnDisable ----
        // Nested batches (a prefab instantiated while a scene loads) wait for the outermost one.
        internal static void BeginBatch() => _batchDepth++;
        internal static void EndBatch()
        {
            if (--_batchDepth > 0) return;
            List<MonoBehaviour> list = _pending;
            _pending = new List<MonoBehaviour>();
            foreach (MonoBehaviour mb in list) { mb._queued = false; Sync(mb); }
        }

        internal static void Register(MonoBehaviour mb)
        {
            _behaviours.Add(mb);
            Refresh(mb);
        }

        internal static void Refresh(MonoBehaviour mb)
        {
            if (mb._destroyed || mb._gameObject == null) return;
            if (_batchDepth > 0)
            {
                if (!mb._queued) { mb._queued = true; _pending.Add(mb); }
                return;
            }
            Sync(mb);
        }

        internal static void RefreshHierarchy(GameObject go)
        {
            foreach (Component c in go._components.ToArray()) if (c is MonoBehaviour mb) Refresh(mb);
            foreach (Transform child in go._transform._children.ToArray()) RefreshHierarchy(child.gameObject);
        }

        static void Sync(MonoBehaviour mb)
        {
            if (mb._destroyed) return;
            GameObject go = mb._gameObject;
            if (!go.activeInHierarchy || go.IsAsset)
            {
                if (mb._live) { mb._live = false; Messages.Call(mb.Msgs.OnDisable, mb); }
                if (mb._routines.Count > 0) mb.StopAllCoroutines();
                return;
            }
            if (!mb._awoken)
            {
                mb._awoken = true;
                Messages.Call(mb.Msgs.Awake, mb);
                if (mb._destroyed || !go.activeInHierarchy) return;
            }
            if (mb._enabled && !mb._live) { mb._live = true; Messages.Call(mb.Msgs.OnEnable, mb); }
            else if (!mb._enabled && mb._live) { mb._live = false; Messages.Call(mb.Msgs.OnDisable, mb); }
        }

        // ---- destroy ----
        internal static void QueueDestroy(Object obj, float t)
        {
            if (obj is null || obj._destroyed) return;
            _destroyQueue.Add((obj, Time._time + Math.Max(0f, t)));
        }

        static void RunDestroys()
        {
            for (int i = 0; i < _destroyQueue.Count; i++)
            {
                var (obj, due) = _destroyQueue[i];
                if (due > Time._time + Eps && !obj._destroyed) continue;
                _destroyQueue.RemoveAt(i--);
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj._destroyed) return;
            // Destroying a Transform destroys its whole GameObject here, whereas Unity refuses to
            // destroy a Transform component and logs an error.
            if (obj is Transform t) obj = t._gameObject;
            if (obj is GameObject go)
            {
                List<GameObject> all = new List<GameObject>();
                Collect(go, all);
                foreach (GameObject g in all)
                    foreach (Component c in g._components.ToArray())
                        if (c is MonoBehaviour mb && mb._live && !mb._destroyed) { mb._live = false; Messages.Call(mb.Msgs.OnDisable, mb); }
                foreach (GameObject g in all)
                    foreach (Component c in g._components.ToArray())
                        if (c is MonoBehaviour mb && mb._awoken && !mb._destroyed) Messages.Call(mb.Msgs.OnDestroy, mb);
                go._transform._parent?._children.Remove(go._transform);
                go._transform._parent = null;
                foreach (GameObject g in all)
                {
                    g._destroyed = true;
                    foreach (Component c in g._components) MarkDestroyed(c);
                }
            }
            else if (obj is Component comp)
            {
                if (comp is MonoBehaviour mb)
                {
                    if (mb._live) { mb._live = false; Messages.Call(mb.Msgs.OnDisable, mb); }
                    if (mb._awoken) Messages.Call(mb.Msgs.OnDestroy, mb);
                }
                comp._gameObject?._components.Remove(comp);
                MarkDestroyed(comp);
            }
            else obj._destroyed = true;
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform c in go._transform._children) Collect(c.gameObject, all);
        }

        static void MarkDestroyed(Component c)
        {
            c._destroyed = true;
            if (c is MonoBehaviour mb)
            {
                mb._live = false;
                if (mb._routines.Count > 0) mb.StopAllCoroutines();
                CancelInvokes(mb, null);
            }
        }

        static void Compact()
        {
            _objects.RemoveAll(g => g._destroyed);
            _behaviours.RemoveAll(b => b._destroyed);
            _coroutines.RemoveAll(c => c._done);
            _invokes.RemoveAll(i => i.done);
        }

        // ---- queries ----
        // Active in hierarchy and not part of a prefab asset.
        static bool InScene(GameObject go)
        {
            for (Transform t = go._transform; ; t = t._parent)
            {
                if (!t._gameObject._activeSelf) return false;
                if (t._parent == null) return !t._gameObject._prefabAsset;
            }
        }

        internal static List<T> SceneObjects<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (GameObject go in _objects)
            {
                if (go._destroyed || !InScene(go) || !go.activeInHierarchy) continue;
                if (go is T g) list.Add(g);
                foreach (Component c in go._components) if (c is T t && !c._destroyed) list.Add(t);
            }
            return list;
        }

        // ---- coroutines ----
        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { _owner = owner };
            co._stack.Push(routine);
            owner._routines.Add(co);
            _coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopRoutine(Coroutine co)
        {
            if (co._done) return;
            co._done = true;
            co._stack.Clear();
            co._owner._routines.Remove(co);
        }

        static void Advance(Coroutine co)
        {
            while (!co._done)
            {
                if (co._stack.Count == 0) { StopRoutine(co); return; }
                IEnumerator top = co._stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); StopRoutine(co); return; }
                if (co._done) return;
                if (!more) { co._stack.Pop(); continue; }
                object cur = top.Current;
                if (cur is IEnumerator nested) { co._stack.Push(nested); continue; }
                co._wait = cur;
                co._yieldFrame = Time._frameCount;
                if (cur is WaitForSeconds w) co._resumeAt = Time._time + w._seconds;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            switch (co._wait)
            {
                case Coroutine other: return other._done;
                case WaitForSeconds _: return Time._frameCount > co._yieldFrame && Time._time + Eps >= co._resumeAt;
                default: return Time._frameCount > co._yieldFrame;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in _coroutines.ToArray())
                if (!co._done && !co._owner._destroyed && Ready(co)) Advance(co);
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate)
        {
            if (mb._destroyed) return;
            _invokes.Add(new InvokeEntry { mb = mb, method = method, due = Time._time + Math.Max(0f, time), rate = rate });
        }

        internal static void CancelInvokes(MonoBehaviour mb, string method)
        {
            foreach (InvokeEntry e in _invokes) if (e.mb == (object)mb && (method == null || e.method == method)) e.done = true;
        }

        internal static bool IsInvoking(MonoBehaviour mb, string method)
        {
            foreach (InvokeEntry e in _invokes) if (!e.done && e.mb == (object)mb && (method == null || e.method == method)) return true;
            return false;
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in _invokes.ToArray())
            {
                if (e.done || e.due > Time._time + Eps) continue;
                if (e.mb._destroyed) { e.done = true; continue; }
                if (e.rate > 0f) e.due += e.rate; else e.done = true;
                if (!Messages.Send(e.mb, e.method, null))
                    Debug.LogError("Trying to Invoke method: " + e.mb.GetType().Name + "." + e.method + " couldn't be called.");
            }
        }
    }
}
