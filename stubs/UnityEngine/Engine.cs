// Stand-in for the Unity engine: the engine's inner state and player loop (driven by EngineHost).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        // Scripts waiting for Start (queued when enabled), and those with each loop message.
        static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        static readonly Dictionary<string, List<MonoBehaviour>> loopers = new Dictionary<string, List<MonoBehaviour>>
            { ["FixedUpdate"] = new List<MonoBehaviour>(), ["Update"] = new List<MonoBehaviour>(), ["LateUpdate"] = new List<MonoBehaviour>() };
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly ConcurrentQueue<Action> posts = new ConcurrentQueue<Action>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static bool building;
        internal static double time, fixedTime;

        internal static IEnumerable<GameObject> SceneObjects => objects.Where(g => !g.destroyed && !g.isAsset).ToList();
        static bool Live(GameObject g) => !building && !g.isAsset && !g.destroyed;

        internal static void Clear()
        {
            // As at the app's end: OnDisable and OnDestroy, then every object is gone.
            foreach (GameObject g in objects.ToList())
                foreach (Component c in g.components.ToList())
                {
                    // Unlike Unity at the app's end, no OnApplicationQuit message goes to the
                    // scripts before these OnDisable and OnDestroy calls.
                    if (c.enableSent) { c.enableSent = false; Call(c, "OnDisable"); }
                    if (c.awoken) Call(c, "OnDestroy");
                }
            foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); startQueue.Clear(); foreach (var l in loopers.Values) l.Clear(); coroutines.Clear(); destroyQueue.Clear(); assets.Clear();
            while (posts.TryDequeue(out _)) { }
            building = false; time = fixedTime = 0;
        }

        internal static void AddObject(GameObject g) => objects.Add(g);

        // ---- messages ----
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            if (methodCache.TryGetValue((type, name, argc), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc && !x.IsGenericMethodDefinition);
            return methodCache[(type, name, argc)] = m;
        }
        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }
        internal static object Call(Component c, string name)
        {
            if (!(c is MonoBehaviour)) return null;
            MethodInfo m = FindMethod(c.GetType(), name, 0);
            return m == null ? null : Invoke(c, m, null);
        }
        internal static bool Send(GameObject g, string name, object value)
        {
            if (!g.activeInHierarchy) return false;
            bool any = false;
            foreach (MonoBehaviour c in g.components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo m1 = FindMethod(c.GetType(), name, 1), m0 = FindMethod(c.GetType(), name, 0);
                Type p = m1?.GetParameters()[0].ParameterType;
                if (m1 != null && (value == null ? m0 == null : p.IsInstanceOfType(value)))
                    Invoke(c, m1, new[] { value ?? (p.IsValueType ? Activator.CreateInstance(p) : null) });
                else if (m0 != null) Invoke(c, m0, null);
                else continue;
                any = true;
            }
            return any;
        }

        // ---- components and activity ----
        internal static Component AddComponent(GameObject g, Type type)
        {
            if (type == typeof(Transform)) return g.transform;
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (g.GetComponent(r.m_Type0) == null) AddComponent(g, r.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(g, c);
            if (Live(g) && g.activeInHierarchy) Activate(c);
            return c;
        }
        static void Attach(GameObject g, Component c)
        {
            c.go = g;
            g.components.Add(c);
            if (c is Behaviour b) behaviours.Add(b);
            if (c is MonoBehaviour mb)
                foreach (var l in loopers)
                    if (FindMethod(c.GetType(), l.Key, 0) != null) l.Value.Add(mb);
        }
        static void Activate(Component c)
        {
            if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
            if (c is Behaviour b && b.enabledFlag && !c.enableSent && !c.destroyed && c.go.activeInHierarchy)
            {
                c.enableSent = true;
                Call(c, "OnEnable");
                if (c is MonoBehaviour mb && !mb.started) startQueue.Add(mb);
            }
        }
        static void Deactivate(Component c)
        {
            if (c.enableSent) { c.enableSent = false; Call(c, "OnDisable"); }
            StopCoroutines(r => r.owner == c);
        }
        internal static void EnabledChanged(Behaviour b)
        {
            if (b.go == null || !Live(b.go) || !b.awoken || b.destroyed || !b.go.activeInHierarchy) return;
            if (b.enabledFlag && !b.enableSent)
            {
                b.enableSent = true; Call(b, "OnEnable");
                if (b is MonoBehaviour mb && !mb.started) startQueue.Add(mb);
            }
            else if (!b.enabledFlag && b.enableSent) { b.enableSent = false; Call(b, "OnDisable"); }
        }
        internal static void ChangeActivity(GameObject root, Action change)
        {
            List<GameObject> tree = root.Tree(true).ToList();
            List<bool> before = tree.Select(g => g.activeInHierarchy).ToList();
            change();
            if (!Live(root)) return;
            for (int i = 0; i < tree.Count; i++)
            {
                GameObject g = tree[i];
                if (g.activeInHierarchy == before[i]) continue;
                foreach (Component c in g.components.ToList())
                {
                    if (c.destroyed) continue;
                    if (!before[i]) { if (g.activeInHierarchy) Activate(c); }
                    else Deactivate(c);
                }
            }
        }
        internal static void EndScene()
        {
            building = false;
            ActivateAll(SceneObjects);
        }
        // Awake and OnEnable for the components of the active objects, in order.
        static void ActivateAll(IEnumerable<GameObject> tree)
        {
            foreach (GameObject g in tree.ToList())
                foreach (Component c in g.components.ToList())
                    if (!c.destroyed && g.activeInHierarchy) Activate(c);
        }

        // ---- destroy ----
        internal static void QueueDestroy(Object o) => destroyQueue.Add(o);
        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is Transform) { Debug.LogError("Can't destroy Transform component."); return; }
            if (o is Component c)
            {
                if (c.enableSent) { c.enableSent = false; Call(c, "OnDisable"); }
                if (c.awoken) Call(c, "OnDestroy");
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else if (o is GameObject g)
            {
                List<GameObject> tree = g.Tree(true).ToList();
                foreach (Component x in tree.SelectMany(t => t.components).ToList())
                    if (x.enableSent) { x.enableSent = false; Call(x, "OnDisable"); }
                foreach (Component x in tree.SelectMany(t => t.components).ToList())
                    if (x.awoken) Call(x, "OnDestroy");
                g.transform.parentT?.children.Remove(g.transform);
                foreach (GameObject t in tree) { t.destroyed = true; foreach (Component x in t.components) x.destroyed = true; }
                objects.RemoveAll(t => t.destroyed);
            }
            else { o.destroyed = true; return; }
            behaviours.RemoveAll(b => b.destroyed);
            coroutines.RemoveAll(r => { if (r.owner.destroyed) r.done = true; return r.done; });
        }

        // ---- instantiate ----
        // A root copy, placed where the original is in the world.
        internal static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.go;
            if (src == null) { Object o = original.CloneObject(); o.name = original.name + "(Clone)"; return o; }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(src, map, null);
            // Every instance field of the script's own classes is copied here, private and
            // [NonSerialized] ones included. Unity's Instantiate carries over only serialised
            // fields and leaves the others at the values the new script starts with.
            foreach (var kv in map.ToList())
                if (kv.Key is Component sc && !(sc is Transform))
                    for (Type t = sc.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            f.SetValue(kv.Value, MapValue(f.GetValue(sc), map));
            copy.name = src.name + "(Clone)";
            copy.transform.position = src.transform.position;
            copy.transform.rotation = src.transform.rotation;
            if (!building && !copy.isAsset) ActivateAll(copy.Tree(false));
            return map[original];
        }
        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, Transform parent)
        {
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer, selfActive = src.selfActive };
            Transform t = g.transform, st = src.transform;
            map[src] = g;
            map[st] = t;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            if (parent != null) { t.parentT = parent; parent.children.Add(t); g.isAsset = parent.go.isAsset; }
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)n).enabledFlag = b.enabledFlag;
                Attach(g, n);
                map[c] = n;
            }
            foreach (Transform child in st.children) CloneTree(child.go, map, t);
            return g;
        }
        static object MapValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                case Array a when a.GetType().GetElementType().IsValueType || a is string[]: return a.Clone();
                case Array a when a.Rank == 1:
                    Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) n.SetValue(MapValue(a.GetValue(i), map), i);
                    return n;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object x in l) nl.Add(MapValue(x, map));
                    return nl;
                case object x when x.GetType().IsClass && x.GetType().IsDefined(typeof(SerializableAttribute), false) && !(x is string) && !(x is Delegate):
                    // Unity serialises [Serializable] class values into the copy, with their references remapped.
                    object c = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(x.GetType());
                    foreach (FieldInfo f in x.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                        f.SetValue(c, MapValue(f.GetValue(x), map));
                    return c;
                default: return v;
            }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }
        static void Finish(Coroutine c) { c.done = true; coroutines.Remove(c); }
        internal static void StopCoroutines(Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.Where(which).ToList()) Finish(c);
        }
        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(c); return; }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator inner) { c.stack.Push(inner); continue; }
                c.wait = y;
                c.waitFrame = Time.frameCount;
                if (y is WaitForSeconds w) c.resumeAt = time + w.seconds;
                return;
            }
        }
        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done) continue;
                if (!c.owner || !c.owner.go.activeInHierarchy) { Finish(c); continue; }
                if (ready(c)) Step(c);
            }
        }
        static bool ReadyInUpdate(Coroutine c) => c.wait switch
        {
            WaitForEndOfFrame _ => false,
            Coroutine w => w.done,
            WaitForSeconds _ => c.waitFrame < Time.frameCount && time >= c.resumeAt,
            _ => c.waitFrame < Time.frameCount,
        };

        // ---- player loop ----
        static void CallAll(string name)
        {
            List<MonoBehaviour> list = loopers[name];
            list.RemoveAll(m => m.destroyed);
            // A script enabled during the pass is called from the next frame on.
            foreach (MonoBehaviour m in list.Where(m => m.started && Live(m.go) && m.isActiveAndEnabled).ToList())
                if (!m.destroyed && Live(m.go) && m.isActiveAndEnabled) Call(m, name);
        }
        internal static void RunFrame(float deltaTime)
        {
            float dt = deltaTime * Time.timeScale;
            Time.frameCount++;
            Time.deltaTime = dt;
            time += dt;
            while (posts.TryDequeue(out Action a))
            {
                try { a(); } catch (Exception e) { Debug.LogException(e); }
            }
            for (int pass = 0; pass < 10 && startQueue.Count > 0; pass++)
            {
                // A script disabled again before its Start is queued anew when it is enabled.
                List<MonoBehaviour> pending = startQueue.ToList();
                startQueue.RemoveRange(0, pending.Count);
                foreach (MonoBehaviour m in pending)
                {
                    if (m.started || m.destroyed || !m.awoken || !Live(m.go) || !m.isActiveAndEnabled) continue;
                    m.started = true;
                    if (Call(m, "Start") is IEnumerator e) StartCoroutine(m, e);
                }
            }
            // Unity limits how far the fixed-step loop may catch up in one frame by
            // Time.maximumDeltaTime, but this loop has no such cap. A long frame or a high time
            // scale therefore runs FixedUpdate once for every whole fixedDeltaTime that fits into
            // the gap.
            while (fixedTime + Time.fixedDeltaTime <= time)
            {
                fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                CallAll("FixedUpdate");
                Time.deltaTime = dt;
            }
            CallAll("Update");
            Resume(ReadyInUpdate);
            CallAll("LateUpdate");
            Resume(c => c.wait is WaitForEndOfFrame);
            List<Object> due = destroyQueue.ToList();
            destroyQueue.Clear();
            foreach (Object o in due) DestroyNow(o);
            Input.EndFrame();
            PlayerPrefs.Flush();
        }
    }
}
