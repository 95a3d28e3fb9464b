// Stand-in for the Unity engine's runtime: the frame loop on a simulated clock, life-cycle
// messages called by name, coroutines, Invoke, scene loading, prefabs, Instantiate and Destroy,
// and the placeholders that stand for scene content that is not here. The host drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Hosting
{
    public class SceneDef
    {
        public int Index;
        public string Name;
        public Action Build;
    }

    public class ClipDef
    {
        public float Length;
        public string[] Events;
    }

    public static class Engine
    {
        public const float FrameTime = 1f / 30f;
        /// <summary>The clock adds up frames in floats: a wait due within this is due now.</summary>
        const float TimeTolerance = 0.0005f;

        internal static readonly List<GameObject> Live = new List<GameObject>();
        internal static bool BuildingAsset;
        static bool building;
        static int deferDepth;
        static readonly List<GameObject> deferred = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<KeyValuePair<float, Object>> destroyQueue = new List<KeyValuePair<float, Object>>();
        static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        public static readonly List<SceneDef> Scenes = new List<SceneDef>();
        public static readonly Dictionary<string, ClipDef> Clips = new Dictionary<string, ClipDef>();
        /// <summary>Exceptions that game code threw: logged, and the frame goes on, as in the engine.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        static AsyncOperation pendingAsync;
        static SceneDef pendingAsyncScene;
        static float fixedAccumulator;

        /// <summary>Clears the world, the clock, the input, the Android calls and the saved values' cache.</summary>
        public static void Reset(string persistentDataPath)
        {
            foreach (GameObject g in Live.ToList()) g.destroyed = true;
            Live.Clear();
            coroutines.Clear();
            invocations.Clear();
            destroyQueue.Clear();
            deferred.Clear();
            deferDepth = 0;
            building = BuildingAsset = false;
            prefabs.Clear();
            Scenes.Clear();
            Clips.Clear();
            Errors.Clear();
            pendingAsync = null;
            fixedAccumulator = 0f;
            Time.Reset();
            Input.Reset();
            Shader.Reset();
            AndroidJavaObject.Calls.Clear();
            Application.Reset(persistentDataPath);
            PlayerPrefs.Reload();
        }

        #region Host tables

        public static void RegisterScene(int index, string name, Action build)
        {
            Scenes.Add(new SceneDef { Index = index, Name = name, Build = build });
        }

        /// <summary>Builds a prefab: objects made in build are assets, outside the scene.</summary>
        public static GameObject RegisterPrefab(string name, Action<GameObject> build)
        {
            bool wasBuilding = building, wasAsset = BuildingAsset;
            building = BuildingAsset = true;
            GameObject root = new GameObject(name);
            try { build(root); }
            finally { building = wasBuilding; BuildingAsset = wasAsset; }
            List<GameObject> all = Subtree(root);
            foreach (GameObject g in all)
                foreach (Component c in g.components.ToList())
                    if (c.hostAdded) Fill(c, root, false);
            prefabs[name] = root;
            return root;
        }

        internal static Object LoadResource(string path)
        {
            Object o;
            return prefabs.TryGetValue(path, out o) ? o : null;
        }

        public static SceneDef FindScene(string nameOrIndex)
        {
            int index;
            if (int.TryParse(nameOrIndex, out index)) return Scenes.FirstOrDefault(s => s.Index == index);
            return Scenes.FirstOrDefault(s => s.Name == nameOrIndex);
        }

        #endregion

        #region Objects

        internal static void Register(GameObject go)
        {
            if (go.isAsset) return;
            Live.Add(go);
            if (deferDepth > 0) deferred.Add(go);
        }

        internal static void MarkAsset(GameObject go)
        {
            foreach (GameObject g in Subtree(go))
            {
                g.isAsset = true;
                Live.Remove(g);
            }
        }

        public static bool IsEngineType(Type t)
        {
            return t.Assembly == typeof(Object).Assembly;
        }

        internal static List<GameObject> Subtree(GameObject go)
        {
            List<GameObject> list = new List<GameObject>();
            Collect(go.transform, list);
            return list;
        }
        static void Collect(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (Transform c in t.children.ToList()) Collect(c, list);
        }

        internal static List<GameObject> ActiveSubtree(GameObject go)
        {
            return Subtree(go).Where(g => g.activeInHierarchy).ToList();
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == typeof(Transform)) return go.transform;
            if (type == typeof(RectTransform))
            {
                if (!(go.transform is RectTransform)) go.ReplaceTransform(new RectTransform());
                return go.transform;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { req.m_Type0, req.m_Type1 })
                    if (t != null && go.components.FirstOrDefault(c => t.IsInstanceOfType(c)) == null)
                        AddComponent(go, t);
            Component comp = (Component)Activator.CreateInstance(type, true);
            comp.Attach(go);
            comp.name = go.name;
            comp.hostAdded = building;
            go.components.Add(comp);
            Behaviour b = comp as Behaviour;
            if (b != null && !go.isAsset && deferDepth == 0 && go.activeInHierarchy) Wake(b);
            return comp;
        }

        /// <summary>
        /// Fills what the scene would have set in the inspector: a null engine-typed field gets a
        /// blank object named after it, a null field of one of the game's components gets the
        /// instance in the same root, else the live one. Strings and lists are never null.
        /// </summary>
        static void Fill(Component c, GameObject root, bool live)
        {
            for (Type t = c.GetType(); t != null && !IsEngineType(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f) || f.GetValue(c) != null) continue;
                    object value = Blank(f.FieldType, f.Name, c, root, live);
                    if (value != null) f.SetValue(c, value);
                }
            }
        }

        static object Blank(Type type, string name, Component c, GameObject root, bool live)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            if (type.IsAbstract || type.IsInterface) return null;
            if (IsEngineType(type))
            {
                if (type == typeof(GameObject)) return Placeholder(name, c.transform);
                if (typeof(Component).IsAssignableFrom(type)) return Placeholder(name, c.transform).GetComponent(type);
                if (typeof(Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
                {
                    Object o = (Object)Activator.CreateInstance(type);
                    o.name = name;
                    return o;
                }
                return null;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                Component own = root.GetComponentsInChildren<Component>(true).FirstOrDefault(x => type.IsInstanceOfType(x));
                if (own != null || !live) return own;
                return Live.SelectMany(g => g.components).FirstOrDefault(x => type.IsInstanceOfType(x));
            }
            if (type.IsClass && type.IsSerializable && type.GetConstructor(Type.EmptyTypes) != null)
                return Activator.CreateInstance(type);
            return null;
        }

        /// <summary>A blank object standing for scene content that is not here.</summary>
        public static GameObject Placeholder(string name, Transform parent)
        {
            GameObject g = new GameObject(name);
            g.isPlaceholder = true;
            if (parent != null) g.transform.SetParent(parent, false);
            return g;
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<GameObject> made = new List<GameObject>();
            deferDepth++;
            GameObject copy;
            try
            {
                copy = CloneTree(src, map, made);
                foreach (KeyValuePair<Object, Object> pair in map.ToList())
                    if (pair.Key is Component && !(pair.Key is Transform))
                        CopyFields(pair.Key, pair.Value, map);
                copy.name = src.name + "(Clone)";
                if (parent != null) copy.transform.SetParent(parent, false);
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
                foreach (GameObject g in made)
                    foreach (Component c in g.components.ToList())
                        if (c.hostAdded) Fill(c, copy, true);
            }
            finally
            {
                deferDepth--;
            }
            if (deferDepth == 0) WakeDeferred();
            return original is GameObject ? copy : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<GameObject> made)
        {
            GameObject g = new GameObject(src.name);
            made.Add(g);
            map[src] = g;
            g.tag = src.tag;
            g.layer = src.layer;
            g.isPlaceholder = src.isPlaceholder;
            g.activeSelfValue = src.activeSelfValue;
            if (src.transform is RectTransform) g.ReplaceTransform(new RectTransform());
            g.transform.CopyValues(src.transform);
            map[src.transform] = g.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component d = (Component)Activator.CreateInstance(c.GetType(), true);
                d.Attach(g);
                g.components.Add(d);
                map[c] = d;
            }
            foreach (Transform child in src.transform.children)
                CloneTree(child.gameObject, map, made).transform.SetParent(g.transform, false);
            return g;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                bool engine = IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
                    if (!engine && (!IsSerialized(f) || !Serializable(f.FieldType))) continue;
                    f.SetValue(to, MapValue(f.GetValue(from), map, 0));
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return IsEngineType(t) || t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType;
        }

        static object MapValue(object value, Dictionary<Object, Object> map, int depth)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            if (value == null || depth > 8) return value;
            Type t = value.GetType();
            if (t.IsArray)
            {
                Array a = (Array)value, b = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) b.SetValue(MapValue(a.GetValue(i), map, depth + 1), i);
                return b;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList a = (IList)value, b = (IList)Activator.CreateInstance(t);
                foreach (object item in a) b.Add(MapValue(item, map, depth + 1));
                return b;
            }
            if (t.IsClass && t != typeof(string) && t.IsSerializable && !IsEngineType(t) && !typeof(Delegate).IsAssignableFrom(t))
            {
                object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    f.SetValue(copy, MapValue(f.GetValue(value), map, depth + 1));
                return copy;
            }
            return value;
        }

        internal static void KeepOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.keepOnLoad = true;
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (IsNull(obj)) return;
            destroyQueue.Add(new KeyValuePair<float, Object>(Time.time + delay, obj));
        }

        static bool IsNull(Object o) { return Object.IsNull(o); }

        internal static void DestroyNow(Object obj)
        {
            if (IsNull(obj)) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                List<GameObject> all = Subtree(go);
                foreach (GameObject g in all)
                    foreach (Behaviour b in g.components.OfType<Behaviour>().ToList()) TurnOff(b);
                foreach (GameObject g in all)
                    foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
                        if (b.awoken && !g.isAsset) Call(b, "OnDestroy");
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                foreach (GameObject g in all)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) c.destroyed = true;
                    Live.Remove(g);
                }
                return;
            }
            Component comp = (Component)obj;
            // A Transform is skipped here without a message, unlike Unity, which logs an error
            // saying a Transform component can't be destroyed and that Destroy should be called on
            // the game object instead.
            if (comp is Transform) return;
            Behaviour beh = comp as Behaviour;
            if (beh != null)
            {
                TurnOff(beh);
                if (beh.awoken) Call(beh, "OnDestroy");
            }
            comp.gameObject.components.Remove(comp);
            comp.destroyed = true;
        }

        #endregion

        #region Life cycle

        static void Wake(Behaviour b)
        {
            if (b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabledValue && !b.isOn && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.isOn = true;
                Call(b, "OnEnable");
            }
        }

        static void TurnOff(Behaviour b)
        {
            StopCoroutines(b as MonoBehaviour, c => true);
            if (!b.isOn) return;
            b.isOn = false;
            Call(b, "OnDisable");
        }

        static void WakeAll(IEnumerable<GameObject> objects)
        {
            foreach (GameObject g in objects.ToList())
                if (!g.isAsset && g.activeInHierarchy)
                    foreach (Behaviour b in g.components.OfType<Behaviour>().ToList()) Wake(b);
        }

        static void WakeDeferred()
        {
            List<GameObject> list = deferred.ToList();
            deferred.Clear();
            WakeAll(list);
        }

        internal static void ActivationChanged(GameObject go, List<GameObject> before)
        {
            if (go.isAsset || deferDepth > 0) return;
            List<GameObject> after = ActiveSubtree(go);
            foreach (GameObject g in before.Except(after))
                foreach (Behaviour b in g.components.OfType<Behaviour>().ToList()) TurnOff(b);
            WakeAll(after.Except(before));
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.gameObject.isAsset || deferDepth > 0 || !b.gameObject.activeInHierarchy) return;
            if (b.enabledValue) Wake(b);
            else if (b.isOn)
            {
                b.isOn = false;
                Call(b, "OnDisable");
            }
        }

        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        /// <summary>The method that a message by name reaches: the most derived one with that name, of the given arity if there is one.</summary>
        public static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.FullName + ":" + name + ":" + argCount;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
            {
                MethodInfo[] found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= argCount).ToArray();
                m = found.FirstOrDefault(x => x.GetParameters().Length == argCount) ?? found.FirstOrDefault();
            }
            methods[key] = m;
            return m;
        }

        /// <summary>Calls a method by name, as the engine's messages do; an exception is logged.</summary>
        public static object Call(object target, string name, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), name, args.Length);
            if (m == null) return null;
            ParameterInfo[] ps = m.GetParameters();
            object[] actual = args.Take(ps.Length).Select((a, i) => Convert(a, ps[i].ParameterType)).ToArray();
            try
            {
                object result = m.Invoke(target, actual);
                if (name == "Start" && result is IEnumerator) StartCoroutine((MonoBehaviour)target, (IEnumerator)result, null);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        static object Convert(object value, Type type)
        {
            string s = value as string;
            if (s == null || type == typeof(string) || type == typeof(object)) return value;
            if (type.IsEnum) return Enum.Parse(type, s, true);
            return System.Convert.ChangeType(s, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        static void Report(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static void SendMessage(GameObject go, string name, object value)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
                if (!b.destroyed) Call(b, name, value == null ? new object[0] : new[] { value });
        }

        /// <summary>Every live behaviour of a type, in scene order; the host's send and touch use it.</summary>
        public static List<MonoBehaviour> Behaviours(string typeName)
        {
            return Live.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>())
                .Where(b => !b.destroyed && (typeName == null || Is(b.GetType(), typeName))).ToList();
        }
        static bool Is(Type t, string name)
        {
            for (; t != null; t = t.BaseType) if (t.Name == name || t.FullName == name) return true;
            return false;
        }

        static void ForEach(string method, Func<Behaviour, bool> when)
        {
            foreach (MonoBehaviour b in Behaviours(null))
                if (b.isActiveAndEnabled && when(b) && FindMethod(b.GetType(), method, 0) != null) Call(b, method);
        }

        #endregion

        #region Coroutines and Invoke

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { Owner = owner, Routine = routine, MethodName = methodName };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try { more = co.Routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more || co.Done)
            {
                co.Done = true;
                coroutines.Remove(co);
                return;
            }
            object y = co.Routine.Current;
            co.YieldFrame = Time.frameCount;
            co.Waiting = y;
            WaitForSeconds ws = y as WaitForSeconds;
            if (ws != null) co.ResumeAt = Time.time + ws.seconds;
            IEnumerator nested = y as IEnumerator;
            if (nested != null) co.Waiting = StartCoroutine(co.Owner, nested, null) ?? (object)new WaitForEndOfFrame();
        }

        static bool Ready(Coroutine co, bool endOfFrame, bool fixedStep)
        {
            object y = co.Waiting;
            if (y is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (y is WaitForFixedUpdate) return fixedStep;
            if (fixedStep) return false;
            if (co.YieldFrame >= Time.frameCount) return false;
            if (y is WaitForSeconds) return Time.time + TimeTolerance >= co.ResumeAt;
            if (y is CustomYieldInstruction) return !((CustomYieldInstruction)y).keepWaiting;
            if (y is AsyncOperation) return ((AsyncOperation)y).isDone;
            if (y is Coroutine) return ((Coroutine)y).Done;
            return true;
        }

        static void RunCoroutines(bool endOfFrame, bool fixedStep)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.Done) continue;
                if (co.Owner.destroyed || !co.Owner.gameObject.activeInHierarchy)
                {
                    co.Done = true;
                    coroutines.Remove(co);
                    continue;
                }
                if (Ready(co, endOfFrame, fixedStep)) Advance(co);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            if (owner == null) return;
            foreach (Coroutine co in coroutines.Where(c => c.Owner == owner && which(c)).ToList())
            {
                co.Done = true;
                coroutines.Remove(co);
            }
        }

        class Invocation
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Due;
            public float Rate;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay, float rate)
        {
            invocations.Add(new Invocation { Owner = owner, Method = method, Due = Time.time + delay, Rate = rate });
        }

        static void RunInvocations()
        {
            foreach (Invocation inv in invocations.ToList())
            {
                int guard = 0;
                while (invocations.Contains(inv) && inv.Due <= Time.time + TimeTolerance && guard++ < 100)
                {
                    if (inv.Owner.destroyed) { invocations.Remove(inv); break; }
                    if (inv.Rate < 0f) invocations.Remove(inv);
                    else inv.Due += Math.Max(inv.Rate, FrameTime);
                    Call(inv.Owner, inv.Method);
                }
            }
        }

        #endregion

        #region Scenes

        internal static AsyncOperation RequestLoadAsync(SceneDef scene)
        {
            pendingAsync = new AsyncOperation();
            pendingAsyncScene = scene;
            return pendingAsync;
        }

        /// <summary>Loads a scene now: the old scene's objects go, the new ones are built, filled and woken.</summary>
        public static void LoadScene(SceneDef scene)
        {
            foreach (GameObject g in Live.Where(x => x.transform.parent == null && !x.keepOnLoad).ToList())
                DestroyNow(g);
            destroyQueue.RemoveAll(p => IsNull(p.Value));
            deferDepth++;
            building = true;
            List<GameObject> made;
            try
            {
                scene.Build();
            }
            finally
            {
                building = false;
                made = deferred.ToList();
                foreach (GameObject g in made)
                    foreach (Component c in g.components.ToList())
                        if (c.hostAdded) Fill(c, g.transform.root.gameObject, true);
                deferDepth--;
            }
            Application.loadedLevelName = scene.Name;
            WakeDeferred();
            foreach (MonoBehaviour b in Behaviours(null))
                if (b.isActiveAndEnabled) Call(b, "OnLevelWasLoaded", scene.Index);
        }

        #endregion

        #region Frame loop

        /// <summary>Runs one frame of the simulated clock.</summary>
        public static void Step()
        {
            Time.Advance(FrameTime);
            Input.BeginFrame();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                // Only behaviours whose Start has already run get FixedUpdate, and Start is called
                // further down in this step, so a behaviour new this frame misses this frame's
                // fixed steps. Unity calls Start before a behaviour's first FixedUpdate.
                ForEach("FixedUpdate", b => ((Behaviour)b).started);
                RunCoroutines(false, true);
            }
            foreach (MonoBehaviour b in Behaviours(null))
            {
                if (b.started || !b.isActiveAndEnabled) continue;
                b.started = true;
                Call(b, "Start");
            }
            ForEach("Update", b => b.started);
            RunInvocations();
            RunCoroutines(false, false);
            Animator.Tick();
            ForEach("LateUpdate", b => b.started);
            ForEach("OnPostRender", b => b.started && b.GetComponent<Camera>() != null);
            RunCoroutines(true, false);
            foreach (KeyValuePair<float, Object> p in destroyQueue.Where(p => p.Key <= Time.time).ToList())
            {
                destroyQueue.Remove(p);
                DestroyNow(p.Value);
            }
            if (pendingAsync != null)
            {
                AsyncOperation op = pendingAsync;
                if (op.allowSceneActivation)
                {
                    pendingAsync = null;
                    LoadScene(pendingAsyncScene);
                    op.Finish();
                }
                else op.progress = 0.9f;
            }
        }

        /// <summary>Runs frames for the given simulated seconds.</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>The engine's quit: OnApplicationQuit, then the saved values are written.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour b in Behaviours(null)) Call(b, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        /// <summary>Every live object, for the host's screen listing.</summary>
        public static IEnumerable<GameObject> Objects { get { return Live.ToList(); } }

        public static string PathOf(GameObject g)
        {
            return g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name;
        }

        #endregion
    }
}

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal string MethodName;
        internal object Waiting;
        internal int YieldFrame;
        internal float ResumeAt;
        internal bool Done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool allowSceneActivation = true;
        /// <summary>
        /// In this stub progress is a public writable field that Step sets to 0.9 while activation
        /// is held back, unlike Unity, where progress is a read-only property.
        /// </summary>
        public float progress;
        public bool isDone { get; private set; }
        internal void Finish() { progress = 1f; isDone = true; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// This stub holds at most two required types. Unity's RequireComponent also has a
        /// three-type constructor and an m_Type2 field.
        /// </summary>
        public Type m_Type0, m_Type1;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        /// <summary>
        /// This stub drops the menu name, unlike Unity, which keeps it in componentMenu.
        /// </summary>
        public AddComponentMenu(string menuName) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}
