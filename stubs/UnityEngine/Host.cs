// Stand-in for the Unity player loop: the host's controls (Host) and the engine's inner loop (Runtime).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Assets.SimpleAndroidNotifications;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();

        internal const float frameTime = 1f / 60f;
        public static string prefsPath = "playerprefs.json";
        public static List<string> log = new List<string>();

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        public static void RegisterResource(string path, Object asset) { resources[path] = asset; }

        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            go.template = true;
            return go;
        }

        public static void LoadScene(string name) { Runtime.LoadScene(name); }

        public static void Frame() { Runtime.Frame(); }

        public static void Wait(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / frameTime - 1e-4);
            for (int i = 0; i < frames; i++)
                Runtime.Frame();
        }

        // As Unity does when the player quits: OnApplicationQuit to the scene's active behaviours.
        public static void Quit()
        {
            foreach (MonoBehaviour m in FindAll<MonoBehaviour>())
                Runtime.Send(m, "OnApplicationQuit");
        }

        public static void SetKey(KeyCode key, bool held)
        {
            if (held)
                Input.keys.Add(key);
            else
                Input.keys.Remove(key);
        }

        public static void SetAxis(string axis, float value) { Input.axes[axis] = value; }

        public static void SetMouse(Vector3 position) { Input.mouse = position; }

        public static void SetMouseButton(int button, bool held) { Input.buttons[button] = held; }

        /// <summary>
        /// Fires OnTriggerEnter on both objects whenever both are alive and active; isTrigger and
        /// any Rigidbody go unchecked, unlike Unity, which needs a trigger collider and a Rigidbody
        /// for the event.
        /// </summary>
        public static void Trigger(Collider a, Collider b)
        {
            if (!Touching(a, b))
                return;
            Runtime.SendAll(a.gameObject, "OnTriggerEnter", b);
            Runtime.SendAll(b.gameObject, "OnTriggerEnter", a);
        }

        /// <summary>
        /// Sends OnCollisionEnter with a Collision that carries only the other object, no contacts
        /// or impulse, and without the Rigidbody that Unity requires for the event.
        /// </summary>
        public static void Collide(Collider a, Collider b)
        {
            if (!Touching(a, b))
                return;
            Runtime.SendAll(a.gameObject, "OnCollisionEnter", new Collision(b.gameObject));
            Runtime.SendAll(b.gameObject, "OnCollisionEnter", new Collision(a.gameObject));
        }

        static bool Touching(Collider a, Collider b)
        {
            return Object.Alive(a) && Object.Alive(b) && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy;
        }

        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        public static T Find<T>() where T : Component
        {
            foreach (T t in FindAll<T>())
                return t;
            return null;
        }

        public static GameObject FindActive(string name)
        {
            foreach (GameObject go in Runtime.SceneObjects())
                if (go.name == name && go.activeInHierarchy)
                    return go;
            return null;
        }

        public static IEnumerable<T> FindAll<T>()
        {
            foreach (GameObject go in Runtime.SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is T t && !c.destroyed && (!(c is Behaviour b) || b.enabled))
                            yield return t;
        }

        public static void Reset()
        {
            foreach (GameObject go in Runtime.roots.ToArray())
                if (!go.template)
                    Runtime.DestroyNow(go);
            Runtime.coroutines.Clear();
            Runtime.invokes.Clear();
            Runtime.destroyQueue.Clear();
            Runtime.pendingScene = null;
            Runtime.activeScene = "";
            Time.now = Time.fixedNow = Time.realNow = 0;
            Time.frameDelta = 0;
            Time.frameCount = 0;
            Time.scale = 1f;
            Time.fixedStep = 0.02f;
            Input.keys.Clear();
            Input.prevKeys.Clear();
            Input.axes.Clear();
            Array.Clear(Input.buttons);
            Array.Clear(Input.prevButtons);
            log.Clear();
            NotificationManager.scheduled.Clear();
        }
    }

    internal static class Runtime
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        internal static string activeScene = "";
        internal static string pendingScene;
        internal static int suspend;

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly object Skip = new object();

        internal static void RemoveRef<T>(List<T> list, T item)
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i >= 0)
                list.RemoveAt(i);
        }

        internal static bool Live(GameObject go)
        {
            return suspend == 0 && !go.destroyed && !go.transform.root.gameObject.template;
        }

        internal static List<GameObject> SceneObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject root in roots.ToArray())
                if (!root.template && !root.destroyed)
                    Tree(root, list);
            return list;
        }

        static List<GameObject> Tree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform c in go.transform.children)
                Tree(c.gameObject, list);
            return list;
        }

        internal static void Refresh(GameObject go)
        {
            if (Live(go))
                Walk(go);
        }

        static void Walk(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour m && !m.destroyed)
                {
                    if (!m.awoken && g.activeInHierarchy)
                    {
                        m.awoken = true;
                        behaviours.Add(m);
                        Send(m, "Awake");
                    }
                    m.UpdateEnabled();
                }
            if (!g.activeInHierarchy)
                foreach (Coroutine co in coroutines)
                    if (ReferenceEquals(co.owner.gameObject, g))
                        co.done = true;
            foreach (Transform t in g.transform.children.ToArray())
                Walk(t.gameObject);
        }

        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out MethodInfo found))
                return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == argc)
                    {
                        found = mi;
                        break;
                    }
            methods[(type, name, argc)] = found;
            return found;
        }

        internal static void Send(MonoBehaviour m, string name, params object[] args)
        {
            MethodInfo mi = FindMethod(m.GetType(), name, args.Length);
            if (mi == null && args.Length > 0)
                mi = FindMethod(m.GetType(), name, 0);
            if (mi == null)
                return;
            try
            {
                object r = mi.Invoke(m, mi.GetParameters().Length == 0 ? null : args);
                if (r is IEnumerator e)
                    m.StartCoroutine(e);
            }
            catch (TargetInvocationException ex)
            {
                // The error is logged and the loop carries on with the next behaviour, as in
                // Unity, but the log keeps only the exception type, message and first stack line
                // instead of the full trace.
                LogException(ex.InnerException);
            }
        }

        internal static void LogException(Exception e)
        {
            Debug.LogError(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
        }

        internal static void SendAll(GameObject go, string name, object arg)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour m && !m.destroyed)
                    Send(m, name, arg);
        }

        static MonoBehaviour[] Running()
        {
            behaviours.RemoveAll(m => m.destroyed);
            return behaviours.ToArray();
        }

        static void Call(string message)
        {
            foreach (MonoBehaviour m in Running())
                if (m.onEnabled && m.started && !m.destroyed)
                    Send(m, message);
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour m in Running())
                if (m.onEnabled && !m.started && !m.destroyed)
                {
                    m.started = true;
                    Send(m, "Start");
                }
        }

        internal static void Frame()
        {
            Time.frameCount++;
            // Every frame lasts exactly 1/60 s, unlike Unity, where the frame time follows how
            // long the real frame took.
            Time.frameDelta = Host.frameTime;
            Time.realNow += Host.frameTime;
            Time.now += Host.frameTime * Time.scale;
            RunStarts();
            while (Time.fixedStep > 0 && Time.fixedNow + Time.fixedStep <= Time.now + 1e-7)
            {
                Time.fixedNow += Time.fixedStep;
                Time.inFixed = true;
                try
                {
                    Call("FixedUpdate");
                    bodies.RemoveAll(b => b.destroyed);
                    foreach (Rigidbody rb in bodies.ToArray())
                        if (Live(rb.gameObject) && rb.gameObject.activeInHierarchy)
                            rb.Step();
                }
                finally
                {
                    Time.inFixed = false;
                }
            }
            RunStarts();
            Call("Update");
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy))
                    co.done = true;
                if (!co.Ready())
                    continue;
                try
                {
                    co.Step();
                }
                catch (Exception e)
                {
                    co.done = true;
                    LogException(e);
                }
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var inv in invokes.ToArray())
                if (inv.time <= Time.now + 1e-6)
                {
                    invokes.Remove(inv);
                    if (!inv.owner.destroyed)
                        Send(inv.owner, inv.method);
                }
            Call("LateUpdate");
            foreach (var d in destroyQueue.ToArray())
                if (d.time <= Time.now + 1e-6)
                {
                    destroyQueue.Remove(d);
                    DestroyNow(d.obj);
                }
            if (pendingScene != null)
                LoadScene(pendingScene);
            Input.prevKeys = new HashSet<KeyCode>(Input.keys);
            Array.Copy(Input.buttons, Input.prevButtons, Input.buttons.Length);
        }

        internal static void LoadScene(string name)
        {
            if (!Host.scenes.TryGetValue(name, out Action build))
                throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been registered");
            pendingScene = null;
            foreach (GameObject go in roots.ToArray())
                if (!go.template)
                    DestroyNow(go);
            activeScene = name;
            suspend++;
            try
            {
                build();
            }
            finally
            {
                suspend--;
            }
            foreach (GameObject go in roots.ToArray())
                if (!go.template)
                    Refresh(go);
        }

        internal static void DestroyNow(Object o)
        {
            if (!Object.Alive(o))
                return;
            if (o is Transform t)
                o = t.gameObject;
            if (o is GameObject go)
            {
                List<GameObject> tree = Tree(go, new List<GameObject>());
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour m && m.onEnabled)
                        {
                            m.onEnabled = false;
                            Send(m, "OnDisable");
                        }
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour m && m.awoken)
                            Send(m, "OnDestroy");
                foreach (GameObject g in tree)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components)
                    {
                        c.destroyed = true;
                        StopCoroutines(c);
                    }
                }
                if (go.transform.parent is null)
                    RemoveRef(roots, go);
                else
                    RemoveRef(go.transform.parent.children, go.transform);
            }
            else if (o is Component c)
            {
                c.destroyed = true;
                if (c is MonoBehaviour m)
                {
                    m.UpdateEnabled();
                    if (m.awoken)
                        Send(m, "OnDestroy");
                }
                StopCoroutines(c);
                RemoveRef(c.gameObject.components, c);
            }
            else
                o.destroyed = true;
        }

        internal static void StopCoroutines(Component owner)
        {
            foreach (Coroutine co in coroutines)
                if (ReferenceEquals(co.owner, owner))
                    co.done = true;
            invokes.RemoveAll(i => ReferenceEquals(i.owner, owner));
        }

        internal static Object Clone(Object original, Transform parent, Vector3? pos, Quaternion? rot)
        {
            if (!Object.Alive(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original is Component oc ? oc.gameObject : original as GameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            if (src is null)
            {
                Object asset = (Object)New(original.GetType());
                CopyFields(original, asset, map);
                asset.name = original.name + "(Clone)";
                return asset;
            }
            GameObject dst;
            suspend++;
            try
            {
                dst = CloneTree(src, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component && !(pair.Key is Transform))
                        CopyFields(pair.Key, pair.Value, map);
                dst.name = src.name + "(Clone)";
                if (!(parent is null))
                    dst.transform.SetParent(parent, false);
                if (pos.HasValue)
                {
                    dst.transform.position = pos.Value;
                    dst.transform.rotation = rot.Value;
                }
            }
            finally
            {
                suspend--;
            }
            Refresh(dst);
            return original is GameObject ? dst : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name);
            go.activeSelfFlag = src.activeSelfFlag;
            go.tag = src.tag;
            if (src.transform is RectTransform sr)
                go.AddComponent<RectTransform>().sizeDelta = sr.sizeDelta;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.components)
                if (!(c is Transform) && !c.destroyed)
                {
                    Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    go.Attach(copy);
                    map[c] = copy;
                }
            foreach (Transform child in src.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        internal static object New(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        internal static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
                return false;
            return f.DeclaringType.Assembly == typeof(Object).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        internal static bool SerializableType(Type t)
        {
            return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
        }

        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                chain.Insert(0, t);
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f))
                        yield return f;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                object v = CopyValue(f.GetValue(src), map);
                if (v != Skip)
                    f.SetValue(dst, v);
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v is null)
                return null;
            if (v is Object uo)
                return map.TryGetValue(uo, out Object m) ? m : uo;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string)
                return v;
            if (v is Array a)
            {
                Array newArray = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    newArray.SetValue(CopyValue(a.GetValue(i), map), i);
                return newArray;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList newList = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v)
                    newList.Add(CopyValue(e, map));
                return newList;
            }
            if (!SerializableType(t))
                return Skip;
            object copy = New(t);
            CopyFields(v, copy, map);
            return copy;
        }
    }
}
