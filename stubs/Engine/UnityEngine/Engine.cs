// Stand-in for Unity's player loop: the frame driver (Start/Step/Run*/Reset) plus lifecycle, coroutines, Invoke and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Each Step advances unscaled time by exactly this 1/30 s, however much real time passes,
        /// whereas Unity's frame time follows the wall clock.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        static readonly List<Component> pendingWake = new List<Component>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static readonly Assembly engineAssembly = typeof(Engine).Assembly;
        static int buildDepth;
        internal static bool inFrame;

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double at;
        }

        // ---- driver ----

        public static void Start(string firstScene)
        {
            // Each parameterless static method marked RuntimeInitializeOnLoadMethod runs here,
            // before the first scene loads, and the attribute's arguments are not read; Unity's
            // default load type runs such methods after the first scene has loaded.
            foreach (MethodInfo m in FindInitMethods())
            {
                try
                {
                    m.Invoke(null, null);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
            }
            SceneManager.LoadScene(firstScene);
        }

        public static void Step()
        {
            // This frame calls no FixedUpdate or OnGUI and steps no physics, all of which Unity's
            // player loop runs.
            inFrame = true;
            Time.frameCount++;
            Time.timeD += Time.deltaTime;
            Time.unscaledD += FrameTime;
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);

            MonoBehaviour[] list = behaviours.ToArray();
            foreach (MonoBehaviour b in list)
            {
                if (Runnable(b) && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in list)
            {
                if (Runnable(b) && b.started)
                {
                    Call(b, "Update");
                }
            }
            RunInvokes();
            RunCoroutines(false);
            foreach (MonoBehaviour b in list)
            {
                if (Runnable(b) && b.started)
                {
                    Call(b, "LateUpdate");
                }
            }
            RunCoroutines(true);
            RunDestroys();
            Input.EndFrame();
            inFrame = false;
            SceneManager.RunPendingLoads();
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Step();
            }
        }

        public static void RunSeconds(float gameSeconds)
        {
            double end = Time.timeD + gameSeconds - 1e-5;
            double guard = Time.unscaledD + Math.Max(gameSeconds, 0f) * 100 + 1;
            while (Time.timeD < end && Time.unscaledD < guard)
            {
                Step();
            }
        }

        public static bool RunUntil(Func<bool> cond, float maxGameSeconds)
        {
            double end = Time.timeD + maxGameSeconds - 1e-5;
            double guard = Time.unscaledD + Math.Max(maxGameSeconds, 0f) * 100 + 1;
            while (!cond())
            {
                if (Time.timeD >= end || Time.unscaledD >= guard)
                {
                    return false;
                }
                Step();
            }
            return true;
        }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parentTransform == null)
                {
                    DestroyNow(go);
                }
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            pendingWake.Clear();
            buildDepth = 0;
            inFrame = false;
            SceneManager.ResetAll();
            Resources.ResetAll();
            PlayerPrefs.Save(); // written at the end of a run, as Unity does at quit
            PlayerPrefs.ResetMemory();
            Input.ResetAll();
            Time.ResetAll();
            // Unity seeds Random differently at each start, but here each reset seeds it with 0,
            // so repeated runs draw the same numbers.
            Random.InitState(0);
        }

        static IEnumerable<MethodInfo> FindInitMethods()
        {
            List<Assembly> seen = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            for (int i = 0; i < seen.Count; i++)
            {
                foreach (AssemblyName r in seen[i].GetReferencedAssemblies())
                {
                    string n = r.Name;
                    if (n.StartsWith("System") || n.StartsWith("Microsoft") || n == "netstandard" || n == "mscorlib"
                        || seen.Exists(a => a.GetName().Name == n))
                    {
                        continue;
                    }
                    try
                    {
                        seen.Add(Assembly.Load(r));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            List<MethodInfo> found = new List<MethodInfo>();
            foreach (Assembly a in seen)
            {
                if (a == engineAssembly || !Array.Exists(a.GetReferencedAssemblies(), r => r.Name == engineAssembly.GetName().Name))
                {
                    continue;
                }
                Type[] types;
                try
                {
                    types = a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = Array.FindAll(e.Types, t => t != null);
                }
                foreach (Type t in types)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false) && m.GetParameters().Length == 0)
                        {
                            found.Add(m);
                        }
                    }
                }
            }
            return found;
        }

        // ---- registry ----

        internal static void Register(GameObject go)
        {
            if (!go.isAsset)
            {
                objects.Add(go);
            }
        }

        internal static List<GameObject> SceneObjects()
        {
            return objects.FindAll(o => !o.destroyed);
        }

        internal static List<Object> FindObjects(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                foreach (Component c in go.components)
                {
                    if (!c.destroyed && type.IsInstanceOfType(c))
                    {
                        found.Add(c);
                    }
                }
            }
            return found;
        }

        static bool Runnable(MonoBehaviour b)
        {
            return !b.destroyed && b.awoken && b.enabledFlag && !b.attachedGameObject.isAsset && b.attachedGameObject.activeInHierarchy;
        }

        // ---- components and lifecycle ----

        internal static Component AddComponent(GameObject go, Type type)
        {
            return AddComponent(go, type, 0);
        }

        static Component AddComponent(GameObject go, Type type, int depth)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return go.transform;
            }
            if (go.destroyed)
            {
                return null;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (go.GetComponent(req.m_Type0) == null)
                {
                    AddComponent(go, req.m_Type0, depth);
                }
            }
            Component c = Attach(go, type);
            if (buildDepth > 0)
            {
                pendingWake.Add(c);
            }
            else
            {
                FillBlanks(c, depth);
                Wake(c);
            }
            return c;
        }

        // creates the component with no blanks and no lifecycle yet (Instantiate, AddComponent)
        internal static Component Attach(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.attachedGameObject = go;
            go.components.Add(c);
            if (c is MonoBehaviour && !go.isAsset)
            {
                behaviours.Add((MonoBehaviour)c);
            }
            return c;
        }

        internal static void BeginBuild()
        {
            buildDepth++;
        }

        internal static void EndBuild()
        {
            if (--buildDepth > 0)
            {
                return;
            }
            Component[] list = pendingWake.ToArray();
            pendingWake.Clear();
            foreach (Component c in list)
            {
                FillBlanks(c, 0);
            }
            foreach (Component c in list)
            {
                Wake(c);
            }
        }

        internal static void Wake(Component c)
        {
            GameObject go = c.attachedGameObject;
            if (c.destroyed || go.isAsset || !go.activeInHierarchy)
            {
                return;
            }
            if (buildDepth > 0)
            {
                if (!pendingWake.Contains(c))
                {
                    pendingWake.Add(c);
                }
                return;
            }
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            Behaviour b = c as Behaviour;
            if (!c.destroyed && !c.enableCalled && (b == null || b.enabledFlag) && go.activeInHierarchy)
            {
                c.enableCalled = true;
                Call(c, "OnEnable");
            }
        }

        static void Sleep(Component c)
        {
            if (c.enableCalled)
            {
                c.enableCalled = false;
                Call(c, "OnDisable");
            }
        }

        internal static void RefreshComponent(Behaviour b)
        {
            if (b.enabledFlag)
            {
                Wake(b);
            }
            else
            {
                Sleep(b);
            }
        }

        // after SetActive or SetParent: wake what became active, disable what became inactive
        internal static void RefreshActive(GameObject go)
        {
            bool active = go.activeInHierarchy;
            foreach (Component c in go.components.ToArray())
            {
                if (active)
                {
                    Wake(c);
                }
                else
                {
                    Sleep(c);
                    if (c is MonoBehaviour)
                    {
                        StopCoroutines((MonoBehaviour)c, null);
                    }
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                RefreshActive(child.gameObject);
            }
        }

        // ---- blank placeholders ----

        static void FillBlanks(Component c, int depth)
        {
            // Unity leaves an unassigned object reference field null, but this stub fills each
            // null public or [SerializeField] field of a game script with a blank: an empty array
            // or list, a new serializable instance, or a placeholder object or component, nesting
            // at most three levels of components.
            if (c.blanksFilled || c.destroyed)
            {
                return;
            }
            c.blanksFilled = true;
            if (depth > 3)
            {
                return;
            }
            for (Type t = c.GetType(); t != null && t.Assembly != engineAssembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || f.Name.Contains("<")
                        || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.GetValue(c) != null)
                    {
                        continue;
                    }
                    object blank = MakeBlank(f.FieldType, f.Name, c, depth);
                    if (blank != null)
                    {
                        f.SetValue(c, blank);
                    }
                }
            }
        }

        static object MakeBlank(Type ft, string fieldName, Component owner, int depth)
        {
            if (ft.IsArray)
            {
                return ft.GetArrayRank() == 1 ? Array.CreateInstance(ft.GetElementType(), 0) : null;
            }
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Activator.CreateInstance(ft);
            }
            if (!typeof(Object).IsAssignableFrom(ft))
            {
                // as Unity does, a serialized field of a [Serializable] class gets a new instance
                bool plain = ft.IsClass && !ft.IsAbstract && ft.IsSerializable && ft != typeof(string)
                    && !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null;
                return plain ? Activator.CreateInstance(ft) : null;
            }
            if (ft.IsAbstract)
            {
                return null;
            }
            if (ft == typeof(GameObject))
            {
                return NewBlankObject(fieldName, owner);
            }
            if (typeof(Transform).IsAssignableFrom(ft))
            {
                return NewBlankObject(fieldName, owner).transform;
            }
            if (typeof(Component).IsAssignableFrom(ft))
            {
                // Unlike Unity, a field typed as one of the game's own component classes is given
                // an existing live behaviour of exactly that type when there is one, so separate
                // fields can end up sharing one instance.
                if (ft.Assembly != engineAssembly)
                {
                    foreach (MonoBehaviour b in behaviours)
                    {
                        if (!b.destroyed && b.GetType() == ft)
                        {
                            return b;
                        }
                    }
                }
                GameObject blank = NewBlankObject(fieldName, owner);
                // a blank of the game's own scripts stays inactive, as an unplaced object would: its
                // methods can be called, its lifecycle runs only once the game activates it
                blank.SetActive(ft.Assembly == engineAssembly);
                return AddComponent(blank, ft, depth + 1);
            }
            try
            {
                Object o = (Object)Activator.CreateInstance(ft, true);
                o.name = fieldName;
                return o;
            }
            catch (Exception)
            {
                return null;
            }
        }

        static GameObject NewBlankObject(string fieldName, Component owner)
        {
            GameObject go = new GameObject(fieldName, owner.attachedGameObject.isAsset);
            go.isPlaceholder = true;
            go.blankOwner = owner;
            go.dontDestroy = owner.attachedGameObject.dontDestroy;
            if (owner.ownedBlanks == null)
            {
                owner.ownedBlanks = new List<GameObject>();
            }
            owner.ownedBlanks.Add(go);
            return go;
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float at)
        {
            destroys.Add(new KeyValuePair<Object, double>(obj, at <= Time.time ? Time.timeD : at));
        }

        static void RunDestroys()
        {
            foreach (KeyValuePair<Object, double> d in destroys.ToArray())
            {
                if (d.Value <= Time.timeD + 1e-5)
                {
                    destroys.Remove(d);
                    DestroyNow(d.Key);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                Transform p = go.transform.parentTransform;
                List<GameObject> tree = new List<GameObject>();
                CollectTree(go, tree);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        Sleep(c);
                    }
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        DestroyComponent(c);
                    }
                    g.destroyed = true;
                }
                if (p != null)
                {
                    p.children.RemoveAll(t => ReferenceEquals(t, go.transform));
                    go.transform.parentTransform = null;
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component)
            {
                Component c = (Component)obj;
                Sleep(c);
                DestroyComponent(c);
                c.attachedGameObject.components.RemoveAll(x => ReferenceEquals(x, c));
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void CollectTree(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform.children.ToArray())
            {
                CollectTree(child.gameObject, tree);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed)
            {
                return;
            }
            if (c.awoken)
            {
                Call(c, "OnDestroy");
            }
            c.destroyed = true;
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null)
            {
                StopCoroutines(b, null);
                CancelInvoke(b, null);
            }
            if (c.ownedBlanks != null)
            {
                foreach (GameObject blank in c.ownedBlanks.ToArray())
                {
                    DestroyNow(blank);
                }
            }
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!methods.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo>();
                methods[type] = byName;
            }
            MethodInfo found;
            if (byName.TryGetValue(name, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length == 0))
                    {
                        found = m;
                    }
                }
            }
            byName[name] = found;
            return found;
        }

        static object Invoke(MonoBehaviour target, MethodInfo m, object value)
        {
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 1 ? new object[] { value } : null);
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

        // a message: runs the method if the component has one; an IEnumerator result runs as a coroutine
        static void Call(Component c, string name)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null)
            {
                SendTo(b, name, null);
            }
        }

        internal static bool SendTo(MonoBehaviour b, string name, object value)
        {
            MethodInfo m = FindMethod(b.GetType(), name);
            if (m == null)
            {
                return false;
            }
            IEnumerator routine = Invoke(b, m, value) as IEnumerator;
            if (routine != null && typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                StartCoroutine(b, routine);
            }
            return true;
        }

        // a message to every awake script on an active object (OnLevelWasLoaded)
        internal static void Broadcast(string name, object value)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.destroyed && b.awoken && !b.attachedGameObject.isAsset && b.attachedGameObject.activeInHierarchy)
                {
                    SendTo(b, name, value);
                }
            }
        }

        internal static object CallByName(MonoBehaviour b, string name, object value)
        {
            MethodInfo m = FindMethod(b.GetType(), name);
            if (m == null)
            {
                Debug.LogError("Method " + name + " not found on " + b.GetType().Name);
                return null;
            }
            return Invoke(b, m, value);
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add(new Invocation { owner = owner, method = method, at = Time.timeD + time });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || i.at > Time.timeD + 1e-5)
                {
                    continue;
                }
                invokes.Remove(i);
                if (!i.owner.destroyed)
                {
                    CallByName(i.owner, i.method, null);
                }
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.attachedGameObject.activeInHierarchy || owner.destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.owner = owner;
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Coroutine which)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.owner == (object)owner && (which == null || which == co))
                {
                    co.done = true;
                }
            }
        }

        static void Advance(Coroutine co)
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
                    Debug.LogException(e);
                    co.done = true;
                    break;
                }
                if (co.done)
                {
                    break;
                }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        co.done = true;
                        // a routine waiting on this one goes on in the same frame
                        foreach (Coroutine waiting in coroutines.ToArray())
                        {
                            if (!waiting.done && waiting.waitFor == (object)co && !waiting.owner.destroyed && waiting.owner.attachedGameObject.activeInHierarchy)
                            {
                                Advance(waiting);
                            }
                        }
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator && !(current is CustomYieldInstruction))
                {
                    co.stack.Push((IEnumerator)current);
                    continue;
                }
                co.waitFor = current;
                co.yieldFrame = Time.frameCount;
                WaitForSeconds w = current as WaitForSeconds;
                if (w != null)
                {
                    co.resumeAt = Time.timeD + w.seconds;
                }
                break;
            }
        }

        static bool Ready(Coroutine co)
        {
            object w = co.waitFor;
            if (w is WaitForEndOfFrame || Time.frameCount <= co.yieldFrame)
            {
                return false;
            }
            if (w is WaitForSeconds)
            {
                return Time.timeD + 1e-5 >= co.resumeAt;
            }
            if (w is CustomYieldInstruction)
            {
                return !((CustomYieldInstruction)w).keepWaiting;
            }
            if (w is Coroutine)
            {
                return ((Coroutine)w).done;
            }
            if (w is AsyncOperation)
            {
                return ((AsyncOperation)w).isDone;
            }
            return true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done)
                {
                    continue;
                }
                if (co.owner.destroyed || !co.owner.attachedGameObject.activeInHierarchy)
                {
                    co.done = true;
                    continue;
                }
                if (endOfFrame ? co.waitFor is WaitForEndOfFrame : Ready(co))
                {
                    Advance(co);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }
    }
}
