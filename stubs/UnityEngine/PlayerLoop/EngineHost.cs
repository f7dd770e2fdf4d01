// Stand-in for Unity's player loop and runtime: frames, messages, Instantiate, destroys, scene loads and the host's input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cinemachine;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// What the host calls to run the engine: one Tick a frame, scene builders, prefabs and input.
    /// </summary>
    public static class EngineHost
    {
        private const double Epsilon = 1e-4;
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> _starting = new List<MonoBehaviour>();
        private static readonly List<Timer> _timers = new List<Timer>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, double>> _destroys = new List<KeyValuePair<Object, double>>();
        private static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        private static AsyncOperation _pendingLoad;
        internal static string activeScene = "";

        public static int ScreenWidth = 1920, ScreenHeight = 1080;
        public static List<string> Log { get; } = new List<string>();
        public static string DeviceId { get; set; } = "local-device";
        public static Vector3 MousePosition { get; set; }

        /// <summary>Every GameObject that is neither destroyed nor part of a prefab.</summary>
        public static IEnumerable<GameObject> LiveObjects => objects.Where(g => g.IsLive).ToList();

        private sealed class Timer
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double due;
            internal float rate;
        }

        #region Frame

        public static void Tick(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.now += deltaTime;
            Time.frameCount++;
            _behaviours.RemoveAll(b => b.destroyed);
            RunStarts();
            // FixedUpdate and Physics2D.Step run exactly once per Tick over the whole deltaTime,
            // whereas Unity runs zero or more fixed steps of Time.fixedDeltaTime each frame.
            Broadcast("FixedUpdate");
            Physics2D.Step(deltaTime);
            // Only FixedUpdate and Update are broadcast, so LateUpdate is never sent here; Unity
            // calls it after every Update.
            Broadcast("Update");
            FollowCamera();
            RunTimers();
            RunCoroutines();
            var due = _destroys.Where(d => d.Value <= Time.now + Epsilon).ToList();
            _destroys.RemoveAll(d => d.Value <= Time.now + Epsilon);
            due.ForEach(d => DestroyNow(d.Key));
            if (_pendingLoad != null && _pendingLoad.allowSceneActivation && Time.frameCount > _pendingLoad.frame)
            {
                AsyncOperation load = _pendingLoad;
                _pendingLoad = null;
                Load(load.sceneName);
                load.done = true;
            }
            Input.pressed.Clear();
            Input.released.Clear();
        }

        private static void RunStarts()
        {
            _starting.RemoveAll(b => b.destroyed);
            List<MonoBehaviour> ready;
            while ((ready = _starting.Where(b => b.go.Running).ToList()).Count > 0)
            {
                _starting.RemoveAll(b => ready.Any(r => ReferenceEquals(r, b)));
                foreach (MonoBehaviour behaviour in ready.Where(b => !b.destroyed && !b.started && b.go.Running))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
        }

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour behaviour in _behaviours.ToList())
            {
                if (behaviour.started && !behaviour.destroyed && behaviour.go.Running)
                {
                    Call(behaviour, message);
                }
            }
        }

        private static void FollowCamera()
        {
            Camera main = Camera.main;
            // The first live, active virtual camera with a Follow target is used whatever its
            // priority, and the main camera snaps to that target's x and y while keeping its own
            // z. Cinemachine instead picks the live camera by priority and applies its body
            // settings, such as offset and damping.
            CinemachineVirtualCamera virtualCamera = LiveObjects.Where(g => g.activeInHierarchy)
                .Select(g => g.GetComponent<CinemachineVirtualCamera>()).FirstOrDefault(v => v != null && v.m_Follow != null);
            if (main != null && virtualCamera != null)
            {
                Vector3 target = virtualCamera.m_Follow.position;
                main.transform.position = new Vector3(target.x, target.y, main.transform.position.z);
            }
        }

        private static void RunTimers()
        {
            foreach (Timer timer in _timers.Where(t => t.due <= Time.now + Epsilon && !t.owner.destroyed).ToList())
            {
                timer.due = timer.rate > 0f ? timer.due + timer.rate : double.MaxValue;
                Call(timer.owner, timer.method);
            }
            _timers.RemoveAll(t => t.owner.destroyed || t.due == double.MaxValue);
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in _coroutines.ToList())
            {
                co.done |= co.owner.destroyed || !co.owner.go.Running;
                if (co.done || co.steppedFrame >= Time.frameCount || co.waitUntil > Time.now + Epsilon
                    || co.waitFor is Coroutine c && !c.done || co.waitFor is AsyncOperation op && !op.done)
                {
                    continue;
                }
                co.steppedFrame = Time.frameCount;
                Step(co);
            }
            _coroutines.RemoveAll(co => co.done);
        }

        #endregion

        #region Messages, timers and coroutines

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (!_methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(Members).FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                }
                _methods[(type, name)] = method;
            }
            return method;
        }

        /// <summary>
        /// Calls a method by name, private or public; an exception is logged and the caller goes on.
        /// </summary>
        internal static object Call(Component target, string name, object arg = null)
        {
            MethodInfo method = FindMethod(target.GetType(), name);
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (Exception e)
            {
                LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
                return null;
            }
        }

        internal static void SendMessage(GameObject target, string name, object arg)
        {
            foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToList())
            {
                Call(behaviour, name, arg);
            }
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        private static void LogException(Exception e)
        {
            string where = e.StackTrace?.Split('\n')[0].Trim() ?? "";
            Print($"Error: {e.GetType().Name}: {e.Message} {where}");
        }

        internal static void Print(string line)
        {
            lock (Log)
            {
                Console.WriteLine(line);
                Log.Add(line);
            }
        }

        internal static void AddTimer(MonoBehaviour owner, string method, float time, float rate)
        {
            _timers.Add(new Timer { owner = owner, method = method, due = Time.now + time, rate = rate });
        }

        /// <summary>
        /// Runs the routine to its first yield; returns null when it already finished, as Unity does.
        /// </summary>
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null || !owner.go.Running)
            {
                Print($"Error: Coroutine couldn't be started on '{owner.name}'");
                return null;
            }
            var co = new Coroutine { owner = owner, methodName = name, steppedFrame = Time.frameCount };
            co.stack.Push(routine);
            Step(co);
            if (co.done)
            {
                return null;
            }
            _coroutines.Add(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (Coroutine co in _coroutines.Where(c => ReferenceEquals(c.owner, owner) && (name == null || c.methodName == name)))
            {
                co.done = true;
            }
        }

        private static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e);
                    co.done = true;
                    return;
                }
                if (!more)
                {
                    co.stack.Pop();
                    co.done = co.stack.Count == 0;
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                // Any yielded value other than WaitForSeconds, a Coroutine, an AsyncOperation or
                // an IEnumerator resumes on the next frame's coroutine pass. Unity's other yield
                // instructions, such as WaitForFixedUpdate or WaitForEndOfFrame, get no timing of
                // their own here.
                co.waitUntil = top.Current is WaitForSeconds wait ? Time.now + wait.seconds : 0.0;
                co.waitFor = top.Current is Coroutine || top.Current is AsyncOperation ? top.Current : null;
                return;
            }
        }

        #endregion

        #region Object life

        /// <summary>
        /// Called when the component's object is running: placeholders, Awake and OnEnable, then Start is queued.
        /// </summary>
        internal static void Enable(Component component)
        {
            if (!(component is MonoBehaviour behaviour) || !behaviour.go.Running || behaviour.destroyed)
            {
                return;
            }
            if (!behaviour.awakened)
            {
                behaviour.awakened = true;
                _behaviours.Add(behaviour);
                if (behaviour.GetType().Assembly != typeof(Object).Assembly)
                {
                    // Unity leaves unassigned serialized references empty, but in this stub such
                    // null engine-typed fields get blank child objects. A script's null check on
                    // one of them therefore sees an object from Awake on.
                    Placeholders(behaviour);
                }
                Call(behaviour, "Awake");
            }
            if (behaviour.destroyed || !behaviour.go.Running || behaviour.enabledCalled)
            {
                return;
            }
            behaviour.enabledCalled = true;
            Call(behaviour, "OnEnable");
            if (!behaviour.started && !_starting.Any(b => ReferenceEquals(b, behaviour)))
            {
                _starting.Add(behaviour);
            }
        }

        private static void Disable(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                StopCoroutines(behaviour, null);
                if (behaviour.enabledCalled)
                {
                    behaviour.enabledCalled = false;
                    Call(behaviour, "OnDisable");
                }
            }
        }

        internal static void RunningChanged(GameObject target, bool was)
        {
            if (target.Running != was)
            {
                Walk(target, !was);
            }
        }

        private static void Walk(GameObject target, bool running)
        {
            foreach (Component component in target.components.ToList())
            {
                if (running)
                {
                    Enable(component);
                }
                else
                {
                    Disable(component);
                }
            }
            foreach (Transform child in target.transform.children.ToList().Where(c => c.go.activeFlag))
            {
                Walk(child.go, running);
            }
        }

        /// <summary>
        /// Gives each null public or [SerializeField] GameObject, Transform or engine-component field a blank
        /// child named after the field, with that component on it.
        /// </summary>
        private static void Placeholders(MonoBehaviour behaviour)
        {
            for (Type t = behaviour.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(Members))
                {
                    Type type = field.FieldType;
                    bool engineType = type == typeof(GameObject)
                        || typeof(Component).IsAssignableFrom(type) && type.Assembly == typeof(Object).Assembly && !type.IsAbstract;
                    if (!engineType || field.IsInitOnly || !(field.IsPublic || field.IsDefined(typeof(SerializeField)))
                        || field.GetValue(behaviour) != null)
                    {
                        continue;
                    }
                    var child = new GameObject(field.Name);
                    child.transform.SetParent(behaviour.transform, false);
                    field.SetValue(behaviour, type == typeof(GameObject) ? child : type == typeof(Transform) ? child.transform : (object)child.AddComponent(type));
                }
            }
        }

        internal static void RequestDestroy(Object obj, float t)
        {
            if (!Object.IsNull(obj))
            {
                _destroys.Add(new KeyValuePair<Object, double>(obj, Time.now + t));
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            if (obj is GameObject target)
            {
                foreach (Transform child in target.transform.children.ToList())
                {
                    DestroyNow(child.go);
                }
                foreach (Component component in target.components.Skip(1).ToList())
                {
                    DestroyNow(component);
                }
                target.transform.destroyed = target.destroyed = true;
                target.transform.parentRef?.children.RemoveAll(c => ReferenceEquals(c, target.transform));
                objects.RemoveAll(g => ReferenceEquals(g, target));
            }
            else if (obj is Component component)
            {
                // Destroying a Transform is silently ignored here; Unity refuses it too, but it
                // logs an error.
                if (component is Transform)
                {
                    return;
                }
                Disable(component);
                if (component is MonoBehaviour behaviour && behaviour.awakened)
                {
                    Call(behaviour, "OnDestroy");
                }
                component.destroyed = true;
                component.go.components.RemoveAll(c => ReferenceEquals(c, component));
            }
            else
            {
                obj.destroyed = true;
            }
        }

        #endregion

        #region Instantiate

        /// <summary>
        /// Copies the tree of the original's GameObject with its components; references into the tree
        /// (also inside arrays and lists) point into the copy.
        /// </summary>
        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.go;
            if (source == null)
            {
                return (T)original.CloneRaw();
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = position ?? source.transform.position;
            copy.transform.localRotation = rotation ?? source.transform.rotation;
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                CopyFields((Component)pair.Key, (Component)pair.Value, map);
            }
            RunningChanged(copy, false);
            return (T)map[original];
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeFlag = source.activeFlag };
            Transform from = source.transform, to = copy.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            to.parentRef = parent;
            parent?.children.Add(to);
            map[source] = copy;
            map[from] = to;
            foreach (Component component in source.components.Skip(1))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.go = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in from.children)
            {
                CopyTree(child.go, to, map);
            }
            return copy;
        }

        /// <summary>
        /// Engine components copy all their state; game components their public and [SerializeField] fields.
        /// </summary>
        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo field in t.GetFields(Members).Where(f => !f.IsInitOnly))
                {
                    if (engine || !field.IsDefined(typeof(NonSerializedAttribute)) && (field.IsPublic || field.IsDefined(typeof(SerializeField))))
                    {
                        field.SetValue(to, Remap(field.GetValue(from), map));
                    }
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
            }
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; array.Rank == 1 && i < array.Length; i++)
                {
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            // Values that are neither engine objects, arrays nor List<T>, such as instances of
            // [Serializable] classes, are shared between the original and the clone. Unity's
            // Instantiate gives the clone its own copy of such values.
            return value;
        }

        #endregion

        #region Scenes

        public static void RegisterScene(string name, Action build) => _scenes[name] = build;

        /// <summary>Loads a registered scene at once, with the same steps as an async load.</summary>
        public static void LoadScene(string name) => Load(name);

        internal static AsyncOperation LoadSceneAsync(string name)
        {
            return Registered(name) ? _pendingLoad = new AsyncOperation { sceneName = name, frame = Time.frameCount } : null;
        }

        private static bool Registered(string name)
        {
            if (!_scenes.ContainsKey(name))
            {
                Print($"Error: Scene '{name}' couldn't be loaded because it has not been registered");
            }
            return _scenes.ContainsKey(name);
        }

        private static void Load(string name)
        {
            if (!Registered(name))
            {
                return;
            }
            foreach (GameObject root in objects.Where(g => g.transform.parentRef == null && !g.asset && !g.keep).ToList())
            {
                DestroyNow(root);
            }
            var previous = new Scene(activeScene);
            activeScene = name;
            _scenes[name]();
            SceneManager.Loaded(previous, new Scene(name));
        }

        #endregion

        #region Host

        /// <summary>
        /// Marks the tree as an asset: no messages, not among the live objects, kept across scene loads.
        /// </summary>
        public static GameObject MakePrefab(GameObject root)
        {
            root.asset = true;
            return root;
        }

        public static void SetKey(KeyCode key, bool down) => Input.Set(key.ToString(), down);

        public static void SetMouseButton(int button, bool down) => Input.Set("mouse" + button, down);

        /// <summary>
        /// SetTrigger(hash of triggerName) on this animator then calls methodName on its object's components.
        /// </summary>
        public static void BindTrigger(Animator animator, string triggerName, string methodName)
        {
            animator.bindings.Add(new KeyValuePair<int, string>(Animator.StringToHash(triggerName), methodName));
        }

        /// <summary>
        /// Destroys every object, prefabs too, and clears scenes, events, timers, coroutines, input, time and the log.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject root in objects.Where(g => g.transform.parentRef == null).ToList())
            {
                DestroyNow(root);
            }
            objects.Clear();
            _behaviours.Clear();
            _starting.Clear();
            _timers.Clear();
            _coroutines.Clear();
            _destroys.Clear();
            _scenes.Clear();
            _pendingLoad = null;
            activeScene = "";
            SceneManager.ClearEvents();
            Physics2D.Reset();
            Cursor.Reset();
            Input.held.Clear();
            Input.pressed.Clear();
            Input.released.Clear();
            MousePosition = Vector3.zero;
            Time.now = 0.0;
            Time.frameCount = 0;
            Time.deltaTime = 0f;
            Time.fixedDeltaTime = 0.02f;
            Application.targetFrameRate = -1;
            lock (Log)
            {
                Log.Clear();
            }
        }

        #endregion
    }
}
