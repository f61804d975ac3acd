// Stand-in for the engine's player loop and serializer (no public API): lifecycle calls found by name, the frame order, coroutines, Invoke, deferred Destroy, scene loads, Instantiate's copy of a hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal sealed class ScriptInfo
    {
        public MethodInfo awake, onEnable, start, update, lateUpdate, onDisable, onDestroy;
        public FieldInfo[] fields;   // what the serializer fills and Instantiate copies
        public Type[] required;
        public readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

        public bool NeedsStart => start != null || update != null || lateUpdate != null;
    }

    internal sealed class InvokeEntry
    {
        public MonoBehaviour target;
        public string name;
        public double due;
        public float rate;
        public bool cancelled;
    }

    internal static class EngineCore
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static string activeScene = "";
        private static List<Component> startPending = new List<Component>();
        private static readonly List<Component> updating = new List<Component>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        private static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();
        private static string pendingScene;
        private static readonly Dictionary<Type, ScriptInfo> infos = new Dictionary<Type, ScriptInfo>();
        private const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private const double Eps = 1e-6;

        // ---------- reflection ----------

        internal static ScriptInfo Info(Type type)
        {
            if (infos.TryGetValue(type, out ScriptInfo info))
            {
                return info;
            }
            info = infos[type] = new ScriptInfo();
            // Only these seven methods are looked up, so FixedUpdate, OnGUI, collision messages
            // and OnApplicationQuit are never called by this loop, unlike Unity.
            info.awake = FindMethod(type, "Awake", false);
            info.onEnable = FindMethod(type, "OnEnable", false);
            info.start = FindMethod(type, "Start", false);
            info.update = FindMethod(type, "Update", false);
            info.lateUpdate = FindMethod(type, "LateUpdate", false);
            info.onDisable = FindMethod(type, "OnDisable", false);
            info.onDestroy = FindMethod(type, "OnDestroy", false);
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type t = type; !IsCoreBase(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (!f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
                        && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializable(f.FieldType))
                    {
                        fields.Add(f);
                    }
                }
            }
            info.fields = fields.ToArray();
            List<Type> required = new List<Type>();
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                required.AddRange(Array.FindAll(new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 }, r => r != null));
            }
            info.required = required.ToArray();
            return info;
        }

        private static bool IsCoreBase(Type t) => t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component)
            || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || typeof(Transform).IsAssignableFrom(t);

        private static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        // The field types the engine's serializer keeps.
        private static bool IsSerializable(Type t)
        {
            // Any struct counts here, while Unity's serializer keeps only primitives, enums, its
            // own structs and [Serializable] structs, so Instantiate copies struct fields that
            // Unity would leave at default.
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                // Arrays of arrays pass here, and lists of lists pass on the next line, while
                // Unity's serializer skips nested collections.
                return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            }
            return IsList(t) ? IsSerializable(t.GetGenericArguments()[0]) : IsSerializableClass(t);
        }

        private static bool IsSerializableClass(Type t) => t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
            && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly && !t.ContainsGenericParameters;

        // By name on the runtime type and its bases, any visibility; the most derived declaration wins.
        private static MethodInfo FindMethod(Type type, string name, bool oneParam)
        {
            MethodInfo other = null;
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Declared))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    int n = m.GetParameters().Length;
                    if (n == (oneParam ? 1 : 0))
                    {
                        return m;
                    }
                    if (n == (oneParam ? 0 : 1) && other == null)
                    {
                        other = m;
                    }
                }
            }
            return other;
        }

        internal static MethodInfo Message(Component c, string name, bool oneParam)
        {
            ScriptInfo info = c.Info;
            string key = oneParam ? name + "/1" : name;
            if (!info.messages.TryGetValue(key, out MethodInfo m))
            {
                m = info.messages[key] = FindMethod(c.GetType(), name, oneParam);
            }
            return m;
        }

        // A script's exception is logged and kept, and the frame goes on; a returned IEnumerator runs as a coroutine.
        internal static object Call(object target, MethodInfo m, object[] args)
        {
            if (m == null)
            {
                return null;
            }
            try
            {
                object r = m.Invoke(target, args);
                if (r is IEnumerator e && target is MonoBehaviour mb)
                {
                    StartCoroutine(mb, e);
                }
                return r;
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Report(e);
            }
            return null;
        }

        internal static void Report(Exception e)
        {
            EngineHost.Errors.Add(e);
            Debug.LogError(e.ToString());
        }

        // ---------- serializer ----------

        // As the engine's serializer does for a new component: null strings, arrays, lists and
        // [Serializable] classes get empty values; Object references stay null.
        internal static void Fill(object o, FieldInfo[] fields, int depth)
        {
            foreach (FieldInfo f in fields)
            {
                Type t = f.FieldType;
                object v = f.GetValue(o);
                if (v != null)
                {
                    // Nested [Serializable] values are filled only to depth 7 here, while Unity's
                    // serializer goes to depth 10, the limit CopyValue uses.
                    if (!(v is Object) && IsSerializableClass(v.GetType()) && depth < 7)
                    {
                        Fill(v, Info(v.GetType()).fields, depth + 1);
                    }
                    continue;
                }
                if (t == typeof(string))
                {
                    v = "";
                }
                else if (t.IsArray)
                {
                    v = Array.CreateInstance(t.GetElementType(), 0);
                }
                else if (IsList(t))
                {
                    v = Activator.CreateInstance(t);
                }
                else if (IsSerializableClass(t) && depth < 7)
                {
                    v = NewPlain(t);
                    Fill(v, Info(t).fields, depth + 1);
                }
                if (v != null)
                {
                    f.SetValue(o, v);
                }
            }
        }

        private static object NewPlain(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
            ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        // Lists, arrays and [Serializable] classes by value; Object references inside the clone remapped.
        private static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType)
            {
                return v;
            }
            if (v is Object o)
            {
                return map.TryGetValue(o, out Object r) ? r : o;
            }
            Type t = v.GetType();
            if (v is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    n.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                }
                return n;
            }
            if (IsList(t))
            {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v)
                {
                    n.Add(CopyValue(e, map, depth));
                }
                return n;
            }
            if (IsSerializableClass(t) && depth < 10)
            {
                object n = NewPlain(t);
                foreach (FieldInfo f in Info(t).fields)
                {
                    f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1));
                }
                return n;
            }
            return v;
        }

        // ---------- components and activation ----------

        // The object is known to its component before its constructor runs.
        private static Component Create(Type type, GameObject go)
        {
            Component c = (Component)RuntimeHelpers.GetUninitializedObject(type);
            c.go = go;
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)
                ?? throw new MissingMethodException(type.FullName + " has no parameterless constructor");
            try
            {
                ctor.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException ?? e;
            }
            c.go = go;
            c.info = Info(type);
            return c;
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || Object.IsNull(go))
            {
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return type == typeof(RectTransform) ? ToRect(go) : go.transform;
            }
            ScriptInfo info = Info(type);
            foreach (Type r in info.required)
            {
                if (go.GetComponent(r) == null)
                {
                    AddComponent(go, r);
                }
            }
            Component c = Create(type, go);
            Fill(c, info.fields, 0);
            go.components.Add(c);
            if (go.activeInHierarchy)
            {
                Wake(c);
            }
            return c;
        }

        // AddComponent<RectTransform>() replaces the plain Transform in place.
        private static Transform ToRect(GameObject go)
        {
            Transform old = go.transform;
            if (old is RectTransform)
            {
                return old;
            }
            RectTransform n = new RectTransform();
            n.go = go;
            n.awoken = n.started = true;
            old.CopyTo(n);
            n.par = old.par;
            if (old.par != null)
            {
                old.par.kids[old.par.kids.IndexOf(old)] = n;
            }
            old.kids.ForEach(k => k.par = n);
            n.kids.AddRange(old.kids);
            old.kids.Clear();
            old.par = null;
            old.destroyed = true;
            go.components[0] = n;
            return n;
        }

        private static bool IsEnabled(Component c) => !(c is Behaviour b) || b.m_Enabled;

        private static bool CanRun(Component c) => !c.destroyed && !c.dying && IsEnabled(c) && c.go.activeInHierarchy;

        private static void Wake(Component c)
        {
            c.awoken = true;
            Call(c, c.Info.awake, null);
            if (c.Info.NeedsStart)
            {
                startPending.Add(c);
            }
            else
            {
                c.started = true;
            }
            RefreshEnabled(c);
        }

        // Calls OnEnable or OnDisable when the component's enabled-and-active state has changed.
        internal static void RefreshEnabled(Component c)
        {
            if (!c.awoken || c is Transform)
            {
                return;
            }
            bool should = c.go != null && CanRun(c);
            if (should != c.enabledCalled)
            {
                c.enabledCalled = should;
                Call(c, should ? c.Info.onEnable : c.Info.onDisable, null);
            }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.destroyed || go.m_Active == value)
            {
                return;
            }
            bool before = go.activeInHierarchy;
            go.m_Active = value;
            if (before != go.activeInHierarchy)
            {
                HierarchyChanged(go.transform, !before);
            }
        }

        // Activation: Awake (first time) and OnEnable; deactivation: OnDisable and coroutines stopped.
        internal static void HierarchyChanged(Transform t, bool nowActive)
        {
            GameObject g = t.go;
            foreach (Component c in g.components.ToArray())
            {
                if (c.destroyed || c.dying || c is Transform)
                {
                    continue;
                }
                if (!nowActive)
                {
                    c.epoch++;
                    RefreshEnabled(c);
                }
                else if (!g.activeInHierarchy)
                {
                    return;
                }
                else if (!c.awoken)
                {
                    Wake(c);
                }
                else
                {
                    RefreshEnabled(c);
                }
            }
            foreach (Transform k in t.kids.ToArray())
            {
                if (k.go.m_Active && k.par == t)
                {
                    HierarchyChanged(k, nowActive);
                }
            }
        }

        internal static void AddAsset(GameObject g)
        {
            Transform t = g.transform;
            t.par?.kids.Remove(t);
            t.par = null;
            Silence(t);
            g.isAsset = true;
            g.m_Active = true;
        }

        private static void Silence(Transform t)
        {
            foreach (Component c in t.go.components)
            {
                c.enabledCalled = false;
                c.epoch++;
            }
            t.kids.ForEach(Silence);
        }

        // ---------- finds and messages ----------

        internal static List<Object> FindAll(Type type, bool firstOnly)
        {
            List<Object> result = new List<Object>();
            foreach (GameObject g in objects)
            {
                if (!g.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(g))
                {
                    result.Add(g);
                }
                result.AddRange(g.components.FindAll(c => !c.destroyed && type.IsInstanceOfType(c)));
                if (firstOnly && result.Count > 0)
                {
                    break;
                }
            }
            return result;
        }

        internal static void SendMessage(GameObject g, string name, object value, bool hasValue, SendMessageOptions options)
        {
            bool any = false;
            foreach (Component c in g.activeInHierarchy ? g.components.ToArray() : new Component[0])
            {
                MethodInfo m = c.destroyed ? null : Message(c, name, hasValue);
                if (m == null)
                {
                    continue;
                }
                any = true;
                object[] args = null;
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1)
                {
                    Type pt = ps[0].ParameterType;
                    args = new[] { value == null && pt.IsValueType ? Activator.CreateInstance(pt) : value };
                }
                Call(c, m, args);
            }
            if (!any && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + name + " has no receiver!");
            }
        }

        // ---------- coroutines and invokes ----------

        // The first step runs at once; a coroutine ends with its object's deactivation or destruction.
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null || mb.destroyed || mb.dying || mb.go == null || !mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started: " + (routine == null ? "routine is null" : "the game object '" + mb.name + "' is inactive!"));
                return null;
            }
            Coroutine co = new Coroutine { owner = mb, routine = routine, epoch = mb.epoch };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        private static bool Alive(Coroutine co)
        {
            MonoBehaviour mb = co.owner;
            return !co.done && !mb.destroyed && !mb.dying && mb.epoch == co.epoch && mb.go.activeInHierarchy;
        }

        private static void Step(Coroutine co)
        {
            object y;
            try
            {
                if (!co.routine.MoveNext())
                {
                    Finish(co);
                    return;
                }
                y = co.routine.Current;
            }
            catch (Exception e)
            {
                Report(e);
                Finish(co);
                return;
            }
            co.frame = Time.frameCount;
            // Any other yield, including null, WaitForEndOfFrame and WaitForFixedUpdate, resumes
            // next frame after Update, whereas Unity resumes WaitForEndOfFrame at the end of the
            // same frame.
            co.kind = 0;
            co.poll = null;
            if (y is WaitForSeconds w)
            {
                co.kind = 1;
                co.until = Time.timeD + w.seconds;
            }
            else if (y is AsyncOperation || y is CustomYieldInstruction)
            {
                co.kind = 3;
                co.poll = y;
            }
            else if (y is Coroutine || y is IEnumerator)
            {
                Coroutine child = y as Coroutine ?? StartCoroutine(co.owner, (IEnumerator)y);
                if (child != null && !child.done)
                {
                    co.kind = 2;
                    child.waiter = co;
                }
            }
        }

        // A coroutine waiting on this one goes on at once.
        private static void Finish(Coroutine co)
        {
            co.done = true;
            Coroutine w = co.waiter;
            co.waiter = null;
            if (w != null && Alive(w))
            {
                Step(w);
            }
        }

        private static void RunCoroutines()
        {
            int n = coroutines.Count;
            for (int i = 0; i < n; i++)
            {
                Coroutine co = coroutines[i];
                if (!Alive(co))
                {
                    co.done = true;
                    continue;
                }
                if (co.frame >= Time.frameCount)
                {
                    continue;
                }
                bool ready = co.kind == 0 || (co.kind == 1 && Time.timeD >= co.until - Eps)
                    || (co.kind == 3 && (co.poll is AsyncOperation op ? op.isDone : !((CustomYieldInstruction)co.poll).keepWaiting));
                if (ready)
                {
                    Step(co);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
        {
            invokes.Add(new InvokeEntry { target = mb, name = name, due = Time.timeD + time, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string name)
        {
            invokes.ForEach(e => e.cancelled |= e.target == mb && (name == null || e.name == name));
        }

        // As in the engine, Invoke keeps running on a disabled or inactive script, until it is destroyed.
        private static void RunInvokes()
        {
            int n = invokes.Count;
            for (int i = 0; i < n; i++)
            {
                InvokeEntry e = invokes[i];
                e.cancelled |= e.target.destroyed;
                if (e.cancelled || Time.timeD < e.due - Eps)
                {
                    continue;
                }
                if (e.rate >= 0f)
                {
                    e.due = e.rate > 0f ? e.due + e.rate : Time.timeD + Eps;
                }
                else
                {
                    e.cancelled = true;
                }
                MethodInfo m = Message(e.target, e.name, false);
                if (m == null || m.GetParameters().Length != 0)
                {
                    Debug.LogError("Trying to Invoke method: " + e.target.GetType().Name + "." + e.name + " couldn't be called.");
                    e.cancelled = true;
                    continue;
                }
                Call(e.target, m, null);
            }
            invokes.RemoveAll(x => x.cancelled);
        }

        // ---------- destroy ----------

        internal static void QueueDestroy(Object obj, float t)
        {
            if (!Object.IsNull(obj))
            {
                destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.timeD + t));
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            if (obj is GameObject g)
            {
                DestroyObject(g);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component c)
            {
                if (!c.dying)
                {
                    c.dying = true;
                    RefreshEnabled(c);
                    if (c.awoken)
                    {
                        Call(c, c.Info.onDestroy, null);
                    }
                    c.destroyed = true;
                    c.go?.components.Remove(c);
                }
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void Collect(Transform t, List<GameObject> all)
        {
            all.Add(t.go);
            t.kids.ForEach(k => Collect(k, all));
        }

        // OnDisable for the whole hierarchy, then OnDestroy (only where Awake ran), then gone.
        private static void DestroyObject(GameObject g)
        {
            if (g.dying)
            {
                return;
            }
            List<GameObject> all = new List<GameObject>();
            Collect(g.transform, all);
            all.ForEach(x => x.components.ForEach(c => c.dying = true));
            all.ForEach(x => Array.ForEach(x.components.ToArray(), RefreshEnabled));
            all.ForEach(x => x.dying = true);
            foreach (GameObject x in all)
            {
                foreach (Component c in x.components.ToArray())
                {
                    if (c.awoken && !(c is Transform))
                    {
                        Call(c, c.Info.onDestroy, null);
                    }
                }
            }
            Transform t = g.transform;
            t.par?.kids.Remove(t);
            t.par = null;
            foreach (GameObject x in all)
            {
                x.destroyed = true;
                x.components.ForEach(c => c.destroyed = true);
            }
        }

        // ---------- Instantiate ----------

        internal static Object Clone(Object original, Transform parent, bool worldStays, bool hasPose, Vector3 pos, Quaternion rot)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                return original.CloneAsset();
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<Component> pairs = new List<Component>();
            GameObject root = CloneTree(src.transform, map, pairs);
            root.m_Name = src.m_Name + "(Clone)";
            for (int i = 0; i < pairs.Count; i += 2)
            {
                foreach (FieldInfo f in pairs[i].Info.fields)
                {
                    f.SetValue(pairs[i + 1], CopyValue(f.GetValue(pairs[i]), map, 0));
                }
            }
            Transform rt = root.transform, st = src.transform;
            if (Object.IsNull(parent))
            {
                rt.lp = st.position;
                rt.lr = st.rotation;
            }
            else
            {
                rt.par = parent;
                parent.kids.Add(rt);
                if (worldStays)
                {
                    rt.position = st.position;
                    rt.rotation = st.rotation;
                }
            }
            if (hasPose)
            {
                rt.position = pos;
                rt.rotation = rot;
            }
            if (root.activeInHierarchy)
            {
                HierarchyChanged(rt, true);
            }
            return map[original];
        }

        // New objects and components without lifecycle calls; the pairs (source, copy) get their fields later.
        private static GameObject CloneTree(Transform st, Dictionary<Object, Object> map, List<Component> pairs)
        {
            GameObject s = st.go;
            GameObject g = GameObject.CreateRaw(s.m_Name, st is RectTransform);
            g.m_Active = s.m_Active;
            g.tag = s.tag;
            g.layer = s.layer;
            g.hideFlags = s.hideFlags;
            st.CopyTo(g.transform);
            map[s] = g;
            map[st] = g.transform;
            foreach (Component c in s.components.GetRange(1, s.components.Count - 1))
            {
                Component n = Create(c.GetType(), g);
                if (c is Behaviour b)
                {
                    ((Behaviour)n).m_Enabled = b.m_Enabled;
                }
                g.components.Add(n);
                map[c] = n;
                pairs.Add(c);
                pairs.Add(n);
            }
            foreach (Transform k in st.kids)
            {
                Transform nk = CloneTree(k, map, pairs).transform;
                nk.par = g.transform;
                g.transform.kids.Add(nk);
            }
            return g;
        }

        // ---------- scenes ----------

        internal static void RequestLoad(string name, AsyncOperation op)
        {
            pendingScene = name;
            if (op != null)
            {
                pendingOps.Add(op);
            }
        }

        // Every root not kept (DontDestroyOnLoad, HideFlags.DontSave, prefab assets) is destroyed.
        private static void LoadNow()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject g in objects.ToArray())
            {
                if (!g.destroyed && g.transform.par == null && !g.isAsset && !g.keepOnLoad && (g.hideFlags & HideFlags.DontSave) != HideFlags.DontSave)
                {
                    DestroyObject(g);
                }
            }
            // LoadNow itself creates no objects of the new scene and only changes the active name,
            // unlike Unity, which loads the scene's contents.
            activeScene = name;
            foreach (AsyncOperation op in pendingOps)
            {
                op.isDone = true;
                op.progress = 1f;
            }
            pendingOps.Clear();
            Compact();
            SceneManager.RaiseLoaded(name);
        }

        private static void Compact()
        {
            objects.RemoveAll(g => g.destroyed);
            updating.RemoveAll(c => c.destroyed);
        }

        // ---------- frame loop ----------

        internal static void Frame()
        {
            Input.BeginFrame();
            Time.frameCount++;
            // Each frame lasts exactly EngineHost.FrameTime, not the measured time Unity uses, and
            // no physics step or rendering runs in it.
            Time.unscaledDeltaTime = EngineHost.FrameTime;
            Time.deltaTime = EngineHost.FrameTime * Time.timeScale;
            Time.timeD += Time.deltaTime;
            Time.unscaledD += EngineHost.FrameTime;

            // Start for components awake before this frame; the disabled ones wait.
            List<Component> list = startPending;
            startPending = new List<Component>();
            foreach (Component c in list)
            {
                if (c.destroyed || c.dying)
                {
                    continue;
                }
                if (CanRun(c))
                {
                    c.started = true;
                    if (c.Info.update != null || c.Info.lateUpdate != null)
                    {
                        updating.Add(c);
                    }
                    Call(c, c.Info.start, null);
                }
                else
                {
                    startPending.Add(c);
                }
            }

            Component[] snap = updating.ToArray();
            foreach (Component c in snap)
            {
                if (c.Info.update != null && CanRun(c))
                {
                    Call(c, c.Info.update, null);
                }
            }
            RunInvokes();
            RunCoroutines();
            foreach (Component c in snap)
            {
                if (c.Info.lateUpdate != null && CanRun(c))
                {
                    Call(c, c.Info.lateUpdate, null);
                }
            }

            for (int pass = 0; pass < 8 && destroyQueue.Count > 0; pass++)
            {
                List<Object> due = new List<Object>();
                destroyQueue.RemoveAll(kv => Time.timeD >= kv.Value - Eps && Add(due, kv.Key));
                if (due.Count == 0)
                {
                    break;
                }
                due.ForEach(DestroyNow);
            }
            Compact();
            if (pendingScene != null)
            {
                LoadNow();
            }
            Input.EndFrame();
        }

        private static bool Add(List<Object> list, Object o)
        {
            list.Add(o);
            return true;
        }

        internal static void Reset()
        {
            for (int pass = 0; pass < 5 && objects.Count > 0; pass++)
            {
                objects.FindAll(g => !g.destroyed && g.transform.par == null).ForEach(DestroyObject);
                Compact();
            }
            objects.Clear();
            startPending.Clear();
            updating.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            pendingOps.Clear();
            pendingScene = null;
            activeScene = "";
            Time.Reset();
            PlayerPrefs.Clear();
            Input.Clear();
            Resources.assets.Clear();
            SceneManager.ClearHandlers();
            LayerMask.ResetNames();
        }
    }
}
