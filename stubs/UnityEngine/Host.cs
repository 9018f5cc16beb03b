// Stand-in for the Unity player loop (namespace UnityEngine.Hosting): object registry, lifecycle
// (Awake/Main/OnEnable/Start/FixedUpdate/Update/LateUpdate/OnGUI/OnDisable/OnDestroy), coroutines,
// Invoke, SendMessage, Instantiate with Unity's serializer rules, Destroy and level loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Hosting
{
    public static partial class Host
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static List<MonoBehaviour> deferred;
        static string pendingLevel;
        static int frameNumber;

        /// <summary>True while the host builds prefabs: new GameObjects are assets, outside the scene.</summary>
        public static bool BuildingAsset;
        /// <summary>Builds a level's GameObjects by name (the Player's part).</summary>
        public static Action<string> SceneBuilder;
        /// <summary>Level names in build order (Application.LoadLevel(int) and loadedLevel).</summary>
        public static string[] Levels = new string[0];
        /// <summary>Receives every log line.</summary>
        public static Action<LogType, string> LogHandler = (type, text) => Console.WriteLine(text);
        public static bool QuitRequested;

        class Invocation { public MonoBehaviour target; public string method; public float due, repeat; }

        public static IEnumerable<GameObject> SceneObjects() { return objects.ToArray(); }
        public static int FrameCount { get { return frameNumber; } }

        internal static void Register(GameObject go) { if (!go.asset) objects.Add(go); }

        // ---------- components and lifecycle ----------
        internal static Component AddComponent(GameObject go, Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && go.GetComponent(t) == null) AddComponent(go, t);
            Component c = AddRaw(go, type);
            ApplySerializerDefaults(c, 0);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !go.asset)
            {
                if (deferred != null) deferred.Add(mb);
                else if (go.activeInHierarchy) Awaken(mb);
            }
            return c;
        }

        static Component AddRaw(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = go;
            go.components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !go.asset) behaviours.Add(mb);
            return c;
        }

        static void Awaken(MonoBehaviour mb)
        {
            if (mb.awoken || mb.destroyed) return;
            mb.awoken = true;
            CallIfExists(mb, "Awake");
            if (!mb.destroyed) CallIfExists(mb, "Main");
            SyncEnabled(mb);
        }

        static void SyncEnabled(MonoBehaviour mb)
        {
            if (!mb.awoken || mb.destroyed) return;
            bool on = mb.enabledValue && mb.owner.activeInHierarchy;
            if (on == mb.notifiedEnabled) return;
            mb.notifiedEnabled = on;
            CallIfExists(mb, on ? "OnEnable" : "OnDisable");
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb != null && deferred == null) SyncEnabled(mb);
        }

        internal static void ActivationChanged(GameObject go)
        {
            if (go.asset || deferred != null) return;
            foreach (MonoBehaviour mb in go.Collect(typeof(MonoBehaviour), true).Cast<MonoBehaviour>().ToArray())
            {
                if (mb.owner.activeInHierarchy) Awaken(mb);
                SyncEnabled(mb);
            }
        }

        internal static void ParentChanged(Transform t)
        {
            GameObject go = t.gameObject;
            Transform p = t.parent;
            bool asset = p != null && p.gameObject.asset;
            if (go.asset != asset) MarkAsset(go, asset);
            ActivationChanged(go);
        }

        static void MarkAsset(GameObject go, bool asset)
        {
            go.asset = asset;
            if (asset) objects.Remove(go); else if (!objects.Contains(go)) objects.Add(go);
            foreach (Component c in go.components)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null) continue;
                if (asset) behaviours.Remove(mb); else if (!behaviours.Contains(mb)) behaviours.Add(mb);
            }
            foreach (Transform child in go.transform.children) MarkAsset(child.gameObject, asset);
        }

        /// <summary>Makes a GameObject tree a prefab: outside the scene, not updated, cloned by Instantiate.</summary>
        public static GameObject MakeAsset(GameObject go) { MarkAsset(go, true); return go; }

        /// <summary>Runs build() with Awake held back until all of it exists, as a scene load does.</summary>
        public static void Build(Action build)
        {
            List<MonoBehaviour> outer = deferred;
            deferred = new List<MonoBehaviour>();
            List<MonoBehaviour> made;
            try { build(); }
            finally { made = deferred; deferred = outer; }
            if (outer != null) { outer.AddRange(made); return; }
            foreach (MonoBehaviour mb in made) if (!mb.destroyed && !mb.owner.asset && mb.owner.activeInHierarchy) Awaken(mb);
        }

        // ---------- the frame ----------
        public static void Frame()
        {
            InputBegin();
            RunStarts();
            // FixedUpdate, the physics step and the WaitForFixedUpdate resumption each run exactly
            // once per Frame call in this stub. Unity instead runs them on a fixed timestep, so a
            // rendered frame can see them zero times or several times.
            foreach (MonoBehaviour mb in Live()) CallIfExists(mb, "FixedUpdate");
            PhysicsStep();
            ResumeCoroutines(typeof(WaitForFixedUpdate));
            foreach (MonoBehaviour mb in Live()) CallIfExists(mb, "Update");
            RunInvokes();
            ResumeCoroutines(null);
            foreach (MonoBehaviour mb in Live()) CallIfExists(mb, "LateUpdate");
            GuiBegin();
            // OnGUI is called once per frame here. Unity calls it once per GUI event, so a frame
            // usually gets at least a Layout and a Repaint pass, and input events add further
            // calls.
            foreach (MonoBehaviour mb in Live())
            {
                if (Find(mb.GetType(), "OnGUI").Length == 0) continue;
                GuiOwner(mb);
                CallIfExists(mb, "OnGUI");
            }
            GuiEnd();
            ResumeCoroutines(typeof(WaitForEndOfFrame));
            // In this stub, delayed Destroy calls take effect only after the WaitForEndOfFrame
            // coroutines have resumed. Unity's documented rule is that destruction happens after
            // the current Update loop but before rendering, and so before those coroutines run.
            ReapDestroyed();
            Screen.Apply();
            frameNumber++;
            Time.Advance();
            if (pendingLevel != null) { string level = pendingLevel; pendingLevel = null; PerformLoad(level); }
        }

        static partial void InputBegin();
        static partial void PhysicsStep();
        static partial void GuiBegin();
        static partial void GuiOwner(MonoBehaviour mb);
        static partial void GuiEnd();

        static IEnumerable<MonoBehaviour> Live()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && !mb.destroyed && mb.notifiedEnabled) yield return mb;
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (mb.started || mb.destroyed || !mb.awoken || !mb.notifiedEnabled) continue;
                    mb.started = true;
                    any = true;
                    CallIfExists(mb, "Start");
                }
            }
        }

        // ---------- messages ----------
        static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static MethodInfo[] Find(Type type, string name)
        {
            string key = type.FullName + "::" + name;
            MethodInfo[] found;
            if (methodCache.TryGetValue(key, out found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(AnyInstance | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && !list.Any(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
                        list.Add(m);
            return methodCache[key] = list.ToArray();
        }

        static void CallIfExists(MonoBehaviour mb, string name)
        {
            MethodInfo[] ms = Find(mb.GetType(), name);
            foreach (MethodInfo m in ms) if (m.GetParameters().Length == 0) { Call(mb, m, new object[0]); return; }
        }

        /// <summary>Calls a script method as Unity does: an IEnumerator result runs as a coroutine, exceptions are logged.</summary>
        public static object Call(MonoBehaviour target, MethodInfo m, object[] args)
        {
            object result;
            try { result = m.Invoke(target, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException ?? e); return null; }
            catch (ArgumentException e) { LogException(e); return null; }
            IEnumerator routine = result as IEnumerator;
            if (routine != null && m.ReturnType == typeof(IEnumerator)) return StartCoroutine(target, routine, m.Name);
            return result;
        }

        public static void LogException(Exception e)
        {
            string where = "";
            if (e.StackTrace != null)
            {
                string first = e.StackTrace.Split('\n').FirstOrDefault(l => l.Contains(" at "));
                if (first != null) where = "\n  " + first.Trim().Split(new[] { " in " }, StringSplitOptions.None)[0];
            }
            Log(LogType.Exception, e.GetType().Name + ": " + e.Message + where);
        }

        public static void Log(LogType type, string text)
        {
            LogHandler?.Invoke(type, text);
            Application.RaiseLog(text, type);
        }

        /// <summary>Picks the overload of name that takes the argument (converted as Unity would) and calls it.</summary>
        internal static object CallMethod(MonoBehaviour target, string name, object arg, bool hasArg)
        {
            MethodInfo m; object[] args;
            if (!Pick(target.GetType(), name, arg, hasArg, out m, out args)) return null;
            return Call(target, m, args);
        }

        static bool Pick(Type type, string name, object arg, bool hasArg, out MethodInfo method, out object[] args)
        {
            method = null; args = null;
            MethodInfo[] ms = Find(type, name);
            if (ms.Length == 0) return false;
            foreach (MethodInfo m in ms)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && (hasArg || !ps[0].ParameterType.IsValueType))
                {
                    object v;
                    if (Convert(arg, ps[0].ParameterType, out v)) { method = m; args = new[] { v }; return true; }
                }
            }
            foreach (MethodInfo m in ms)
                if (m.GetParameters().Length == 0) { method = m; args = new object[0]; return true; }
            Log(LogType.Error, "Failed to call function " + name + " of class " + type.Name +
                (hasArg && arg != null ? "\nCalling function " + name + " with a " + arg.GetType().Name + " parameter, which it can't take" :
                "\nCalling function " + name + " with no parameters but the function requires 1."));
            method = ms[0];
            return false;
        }

        internal static bool Convert(object value, Type to, out object result)
        {
            result = value;
            if (value == null) { result = to.IsValueType ? Activator.CreateInstance(to) : null; return !to.IsValueType; }
            if (to.IsInstanceOfType(value)) return true;
            if (to.IsByRef) to = to.GetElementType();
            Type from = value.GetType();
            bool numericFrom = from == typeof(int) || from == typeof(float) || from == typeof(double) || from == typeof(long) || from == typeof(short) || from == typeof(byte);
            bool wide = (to == typeof(float) || to == typeof(double)) && numericFrom && from != typeof(double)
                || to == typeof(double) && numericFrom
                || to == typeof(long) && (from == typeof(int) || from == typeof(short) || from == typeof(byte));
            if (!wide) return false;
            result = System.Convert.ChangeType(value, to);
            return true;
        }

        internal static void SendMessage(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
        {
            if (go == null || go.destroyed) return;
            bool received = false;
            if (go.activeInHierarchy)
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.destroyed) continue;
                    MethodInfo m; object[] args;
                    if (Find(mb.GetType(), name).Length == 0) continue;
                    received = true;
                    if (Pick(mb.GetType(), name, arg, hasArg, out m, out args)) Call(mb, m, args);
                }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Log(LogType.Error, "SendMessage " + name + " has no receiver!");
        }

        internal static void BroadcastMessage(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
        {
            List<GameObject> all = new List<GameObject>();
            Gather(go, all);
            bool any = all.Any(g => g.activeInHierarchy && g.components.Any(c => c is MonoBehaviour && Find(c.GetType(), name).Length > 0));
            foreach (GameObject g in all) SendMessage(g, name, arg, hasArg, SendMessageOptions.DontRequireReceiver);
            if (!any && options == SendMessageOptions.RequireReceiver) Log(LogType.Error, "BroadcastMessage " + name + " has no receiver!");
        }

        static void Gather(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform c in go.transform.children.ToArray()) Gather(c.gameObject, all);
        }

        internal static void SendMessageUpwards(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
        {
            bool any = false;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                if (t.gameObject.activeInHierarchy && t.gameObject.components.Any(c => c is MonoBehaviour && Find(c.GetType(), name).Length > 0)) any = true;
                SendMessage(t.gameObject, name, arg, hasArg, SendMessageOptions.DontRequireReceiver);
            }
            if (!any && options == SendMessageOptions.RequireReceiver) Log(LogType.Error, "SendMessageUpwards " + name + " has no receiver!");
        }

        // ---------- coroutines ----------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (owner.owner == null || !owner.owner.activeInHierarchy || owner.destroyed)
            {
                Log(LogType.Error, "Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, methodName = name, root = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.wait = null;
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); Finish(co); return; }
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                IEnumerator nested = y as IEnumerator;
                if (nested != null) { co.stack.Push(nested); continue; }
                co.wait = y;
                WaitForSeconds w = y as WaitForSeconds;
                if (w != null) co.resumeAt = Time.time + w.seconds;
                co.resumeFrame = frameNumber + 1;
                return;
            }
            Finish(co);
        }

        static void Finish(Coroutine co) { co.done = true; coroutines.Remove(co); }

        static void ResumeCoroutines(Type phase)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || !coroutines.Contains(co)) continue;
                MonoBehaviour mb = co.owner;
                if (mb.destroyed || mb.owner == null || !mb.owner.activeInHierarchy) { Finish(co); continue; }
                object w = co.wait;
                Type kind = w is WaitForFixedUpdate ? typeof(WaitForFixedUpdate) : w is WaitForEndOfFrame ? typeof(WaitForEndOfFrame) : null;
                if (kind != phase) continue;
                if (phase == null)
                {
                    if (frameNumber < co.resumeFrame) continue;
                    if (w is WaitForSeconds && Time.time + 1e-4f < co.resumeAt) continue;
                    Coroutine inner = w as Coroutine;
                    if (inner != null && !inner.done) continue;
                    if (!Ready(w)) continue;
                }
                Step(co);
            }
        }

        static partial void IsReady(object wait, ref bool ready);
        static bool Ready(object wait)
        {
            bool ready = true;
            IsReady(wait, ref ready);
            return ready;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (co.owner == owner && (name == null || co.methodName == name)) Finish(co);
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (co.owner == owner && co.root == routine) Finish(co);
        }

        // ---------- Invoke ----------
        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
        {
            invokes.Add(new Invocation { target = mb, method = method, due = Time.time + Math.Max(0f, time), repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string method) { invokes.RemoveAll(i => i.target == mb && (method == null || i.method == method)); }
        internal static bool IsInvoking(MonoBehaviour mb, string method) { return invokes.Any(i => i.target == mb && (method == null || i.method == method)); }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (!invokes.Contains(i)) continue;
                if (i.target.destroyed) { invokes.Remove(i); continue; }
                if (Time.time + 1e-4f < i.due) continue;
                if (i.repeat > 0f) i.due += i.repeat; else invokes.Remove(i);
                if (i.target.owner.activeInHierarchy) CallMethod(i.target, i.method, null, false);
            }
        }

        // ---------- destroy ----------
        internal static void Destroy(Object obj, float delay)
        {
            if (obj == null) return;
            doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void ReapDestroyed()
        {
            foreach (KeyValuePair<Object, float> d in doomed.ToArray())
            {
                if (d.Value > Time.time + 1e-4f) continue;
                doomed.Remove(d);
                DestroyNow(d.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null)
            {
                if (go.asset) return;
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) Teardown(c);
                if (go.transform.parentValue != null) go.transform.parentValue.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (comp != null)
            {
                if (comp.owner != null && comp.owner.asset) return;
                if (comp is Transform) { DestroyNow(comp.gameObject); return; }
                Teardown(comp);
                comp.owner.components.Remove(comp);
            }
            else obj.destroyed = true;
        }

        static void Teardown(Component c)
        {
            if (c.destroyed) return;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.notifiedEnabled) { mb.notifiedEnabled = false; CallIfExists(mb, "OnDisable"); }
                if (mb.awoken) CallIfExists(mb, "OnDestroy");
                StopCoroutines(mb, null);
                CancelInvoke(mb, null);
                behaviours.Remove(mb);
            }
            ComponentDestroyed(c);
            c.destroyed = true;
        }

        static partial void ComponentDestroyed(Component c);

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        /// <summary>Ends everything, DontDestroyOnLoad objects too, so another game can start in this process.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (!go.destroyed && go.transform.parentValue == null) DestroyNow(go);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); doomed.Clear();
            pendingLevel = null;
            QuitRequested = false;
            Screen.Apply();
        }

        // ---------- levels ----------
        internal static void LoadLevel(string name) { pendingLevel = name; }

        /// <summary>Loads a level now: destroys all but DontDestroyOnLoad objects and builds the named one.</summary>
        public static void PerformLoad(string name)
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parentValue == null && !go.keepOnLoad) DestroyNow(go);
            foreach (KeyValuePair<Object, float> d in doomed.ToArray()) if (d.Key == null) doomed.Remove(d);
            // A name missing from Levels gives index -1 here, yet the scene is still torn down and
            // SceneBuilder is still called with that name. Unity instead logs an error that the
            // level is not in the build settings and loads nothing.
            int index = Array.IndexOf(Levels, name);
            Application.loadedLevelName = name;
            Application.loadedLevel = index;
            Build(() => SceneBuilder?.Invoke(name));
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed) SendMessage(go, "OnLevelWasLoaded", index, true, SendMessageOptions.DontRequireReceiver);
        }

        // ---------- finding ----------
        internal static GameObject Find(string name)
        {
            if (name.StartsWith("/"))
            {
                string[] parts = name.Substring(1).Split(new[] { '/' }, 2);
                foreach (GameObject go in objects.ToArray())
                {
                    if (go.destroyed || go.transform.parentValue != null || go.name != parts[0]) continue;
                    Transform t = parts.Length > 1 ? go.transform.Find(parts[1]) : go.transform;
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            int slash = name.IndexOf('/');
            string head = slash < 0 ? name : name.Substring(0, slash);
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || go.name != head) continue;
                Transform t = slash < 0 ? go.transform : go.transform.Find(name.Substring(slash + 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        internal static List<Object> FindObjects(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                else foreach (Component c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
            }
            return found;
        }

        internal static Component[] TypedArray(Type type, List<Component> items)
        {
            Array arr = Array.CreateInstance(type, items.Count);
            for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
            return (Component[])arr;
        }

        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
        internal static Type FindType(string name)
        {
            Type found;
            if (typeCache.TryGetValue(name, out found)) return found;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                found = types.FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
                if (found != null) break;
            }
            return typeCache[name] = found;
        }

        // ---------- Instantiate ----------
        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                Object copy = (Object)CloneValue(original, original.GetType(), new Dictionary<object, object>(), 0, true);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject clone = null;
            bool wasAsset = BuildingAsset;
            BuildingAsset = false;
            try
            {
                Build(() =>
                {
                    clone = CloneTree(src, map);
                    foreach (KeyValuePair<object, object> pair in map.ToArray())
                        if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map, 0);
                    clone.name = src.name + "(Clone)";
                    clone.transform.localPosition = position ?? src.transform.position;
                    clone.transform.localRotation = rotation ?? src.transform.rotation;
                });
            }
            finally { BuildingAsset = wasAsset; }
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(src.name);
            go.tag = src.tag; go.layer = src.layer; go.isStatic = src.isStatic;
            go.activeSelfValue = src.activeSelfValue;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component nc = AddRaw(go, c.GetType());
                Behaviour b = c as Behaviour;
                if (b != null) ((Behaviour)nc).enabledValue = b.enabledValue;
                MonoBehaviour mb = nc as MonoBehaviour;
                if (mb != null && deferred != null) deferred.Add(mb);
                map[c] = nc;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.parentValue = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static readonly Assembly engine = typeof(Object).Assembly;

        static IEnumerable<FieldInfo> SerializedFields(Type type, bool all)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(AnyInstance | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) continue;
                    if (f.Name.Contains("<") && !all) continue;
                    if (all || t.Assembly == engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) yield return f;
                }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsValueType) return t.Assembly == engine || t.IsSerializable;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsSerializable && !typeof(IEnumerable).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t);
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            bool engineType = src.GetType().Assembly == engine;
            foreach (FieldInfo f in SerializedFields(src.GetType(), false))
            {
                if (!engineType && !Serializable(f.FieldType)) continue;
                f.SetValue(dst, CloneValue(f.GetValue(src), f.FieldType, map, depth, false));
            }
        }

        static object CloneValue(object value, Type declared, Dictionary<object, object> map, int depth, bool top)
        {
            if (value == null) return null;
            Object uo = value as Object;
            if (uo != null && !top) { object mapped; return map.TryGetValue(uo, out mapped) ? mapped : value; }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || (t.IsValueType && !top)) return value;
            if (depth > 8) return value;
            Array arr = value as Array;
            if (arr != null)
            {
                if (arr.Rank != 1) return arr.Clone();
                Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CloneValue(arr.GetValue(i), t.GetElementType(), map, depth + 1, false), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object o in (IList)value) list.Add(CloneValue(o, t.GetGenericArguments()[0], map, depth + 1, false));
                return list;
            }
            if (!top && !Serializable(t)) return value;
            object clone = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            foreach (FieldInfo f in SerializedFields(t, top || t.Assembly == engine))
                f.SetValue(clone, CloneValue(f.GetValue(value), f.FieldType, map, depth + 1, false));
            Object co = clone as Object;
            if (co != null) co.instanceId = ObjectIds.Next();
            return clone;
        }

        // What Unity's serializer does to a new script: strings "", serializable arrays empty, serializable classes new.
        static void ApplySerializerDefaults(object target, int depth)
        {
            Type type = target.GetType();
            if (type.Assembly == engine || depth > 6) return;
            foreach (FieldInfo f in SerializedFields(type, false))
            {
                if (f.GetValue(target) != null || !Serializable(f.FieldType)) continue;
                Type ft = f.FieldType;
                if (ft == typeof(string)) f.SetValue(target, "");
                else if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                else if (ft.IsGenericType) f.SetValue(target, Activator.CreateInstance(ft));
                else if (!ft.IsValueType && !typeof(Object).IsAssignableFrom(ft) && !ft.IsAbstract && ft.GetConstructor(Type.EmptyTypes) != null)
                {
                    object inner = Activator.CreateInstance(ft);
                    ApplySerializerDefaults(inner, depth + 1);
                    f.SetValue(target, inner);
                }
            }
        }
    }

    static class ObjectIds
    {
        static int next = 1 << 20;
        public static int Next() { return ++next; }
    }
}
