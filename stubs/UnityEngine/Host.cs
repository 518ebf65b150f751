/*
 * Stand-in for the game engine (not the engine): the host's side. Scene builders, the frame step,
 * key presses, the hovered object, deferred Destroy, Instantiate's copy and the lifecycle calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static GameObject hovered;
        public static bool quit;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Pending> invokes = new List<Pending>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Pending> destroys = new List<Pending>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysNext = new HashSet<KeyCode>();
        internal static bool loading;
        internal static string pendingScene;

        internal class Pending
        {
            public MonoBehaviour target;
            public Object victim;
            public string method;
            public float at, rate;
            public Pending(MonoBehaviour target, string method, float at, float rate)
            {
                this.target = target; this.method = method; this.at = at; this.rate = rate;
            }
        }

        /// <summary>Runs a builder with Awake deferred, then wakes what it made, in creation order.</summary>
        public static void Build(Action build)
        {
            int first = behaviours.Count;
            loading = true;
            try { build(); }
            finally { loading = false; }
            foreach (MonoBehaviour mb in behaviours.GetRange(first, behaviours.Count - first))
                if (!mb.awoken && mb.gameObject.activeInHierarchy)
                    WakeOne(mb, true);
        }

        public static void Load(string scene)
        {
            foreach (GameObject root in roots.ToArray())
                if (!root.persistent)
                    DestroyNow(root);
            Build(scenes[scene]);
        }

        public static GameObject Prefab(GameObject go)
        {
            roots.Remove(go);
            go.isAsset = true;
            return go;
        }

        public static void PressKey(KeyCode key) { keysNext.Add(key); }

        public static GameObject[] Roots() { return roots.ToArray(); }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 0.0001f; t += 1f / 60f)
                Frame();
        }

        public static void Frame(float deltaTime = 1f / 60f)
        {
            keysDown = keysNext;
            keysNext = new HashSet<KeyCode>();
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;

            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (Live(mb) && !mb.started)
                {
                    mb.started = true;
                    Call(mb, "Start", null);
                }
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (Live(mb) && mb.started)
                    Call(mb, "Update", null);
            foreach (Pending p in invokes.ToArray())
            {
                if (p.target.destroyed)
                    invokes.Remove(p);
                else if (p.at <= Time.time + 0.00001f && invokes.Contains(p))
                {
                    if (p.rate < 0)
                        invokes.Remove(p);
                    else
                        p.at += Math.Max(p.rate, deltaTime);
                    Call(p.target, p.method, null);
                }
            }
            foreach (Coroutine co in coroutines.ToArray())
                if (co.resumeAt <= Time.time + 0.00001f)
                    Step(co);
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is Behaviour b && b.enabled && go.activeInHierarchy)
                        b.Tick(Time.deltaTime, deltaTime);
            if (hovered && hovered.activeInHierarchy)
                hovered.SendMessage("OnMouseOver");
            GUI.labels.Clear();
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (Live(mb) && mb.started)
                    Call(mb, "OnGUI", null);
            foreach (Pending p in destroys.ToArray())
                if (p.at <= Time.time + 0.00001f)
                {
                    destroys.Remove(p);
                    DestroyNow(p.victim);
                }
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                Load(scene);
            }
        }

        /// <summary>Clears every object and the clock, for a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                DestroyNow(go);
            objects.Clear(); roots.Clear(); behaviours.Clear(); invokes.Clear(); coroutines.Clear(); destroys.Clear();
            keysDown.Clear(); keysNext.Clear();
            hovered = null; quit = false; pendingScene = null;
            Time.time = 0; Time.timeScale = 1;
        }

        static bool Live(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        internal static void Wake(GameObject go, bool onlyNew)
        {
            if (!go.activeInHierarchy)
                return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !(onlyNew && mb.awoken) && go.activeInHierarchy)
                    WakeOne(mb, !mb.awoken);
            if (!onlyNew)
                foreach (Transform child in go.transform.children.ToArray())
                    Wake(child.gameObject, false);
        }

        static void WakeOne(MonoBehaviour mb, bool awake)
        {
            if (awake)
            {
                mb.awoken = true;
                Call(mb, "Awake", null);
            }
            if (mb.enabled && mb.gameObject.activeInHierarchy)
                Call(mb, "OnEnable", null);
        }

        internal static void Step(Coroutine co)
        {
            if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
            {
                coroutines.Remove(co);
                return;
            }
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            // Only WaitForSeconds delays the next step; any other yielded value resumes on the
            // next frame, whereas Unity waits for a yielded Coroutine to finish.
            if (!more)
                coroutines.Remove(co);
            else
                co.resumeAt = co.routine.Current is WaitForSeconds w ? Time.time + w.seconds : Time.time + 0.000001f;
        }

        internal static void Call(MonoBehaviour target, string methodName, object value)
        {
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != methodName || m.GetParameters().Length > 1 || (value == null && m.GetParameters().Length == 1))
                        continue;
                    try { m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { value }); }
                    catch (TargetInvocationException e) { Report(e.InnerException); }
                    return;
                }
        }

        static void Report(Exception e)
        {
            Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj != null)
                destroys.Add(new Pending(null, null, Time.time + t, -1f) { victim = obj });
        }

        static void DestroyNow(Object obj)
        {
            if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                MarkDestroyed(c);
                return;
            }
            GameObject go = obj as GameObject;
            if (go == null || go.destroyed)
                return;
            Transform t = go.transform;
            if (t.parent != null)
                t.parent.children.Remove(t);
            roots.Remove(go);
            MarkTree(go);
        }

        static void MarkTree(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components)
                MarkDestroyed(c);
            foreach (Transform child in go.transform.children)
                MarkTree(child.gameObject);
        }

        /// <summary>
        /// Neither OnDisable nor OnDestroy is called on a destroyed behaviour here, unlike Unity,
        /// which calls both before the script goes.
        /// </summary>
        static void MarkDestroyed(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                behaviours.Remove(mb);
                invokes.RemoveAll(p => p.target == mb);
                coroutines.RemoveAll(co => co.owner == mb);
            }
        }

        internal static Object Clone(Object original)
        {
            GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool wasLoading = loading;
            loading = true;
            GameObject copy;
            try
            {
                copy = CopyTree(source, null, map);
                // The copy takes the source's world position as its local one but keeps the
                // source's local rotation and scale, whereas Unity's Instantiate matches the world
                // rotation as well.
                copy.transform.localPosition = source.transform.position;
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component from && !(from is Transform))
                        CopyFields(from, (Component)pair.Value, map);
            }
            finally { loading = wasLoading; }
            if (!loading)
                Wake(copy, false);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(parent == null ? source.name + "(Clone)" : source.name);
            copy.tag = source.tag;
            copy.selfActive = source.selfActive;
            if (parent != null)
                copy.transform.SetParent(parent, false);
            Transform st = source.transform, ct = copy.transform;
            ct.localPosition = st.localPosition; ct.localScale = st.localScale; ct.localEulerAngles = st.localEulerAngles;
            ((RectTransform)ct).sizeDelta = ((RectTransform)st).sizeDelta;
            map[source] = copy;
            map[st] = ct;
            foreach (Component c in source.components)
                if (!(c is Transform))
                    map[c] = copy.AddComponent(c.GetType());
            foreach (Transform child in st.children)
                CopyTree(child.gameObject, ct, map);
            return copy;
        }

        /// <summary>Copies what the engine would save: every field of its own types, public fields of scripts.</summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            // Private script fields marked SerializeField are not copied by this stub, unlike
            // Unity's Instantiate, which copies them with the public ones.
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Host).Assembly;
                BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly | (engineType ? BindingFlags.NonPublic : 0);
                foreach (FieldInfo f in t.GetFields(flags))
                    if (!f.IsNotSerialized && !f.IsInitOnly)
                        f.SetValue(to, Remap(f.GetValue(from), map));
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array a)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            // A generic collection is copied shallowly, so engine objects inside it still point at
            // the original's parts, whereas Unity remaps such references in serialized lists to
            // the copy.
            if (value is ICollection && value.GetType().IsGenericType)
                return Activator.CreateInstance(value.GetType(), value);
            return value;
        }
    }
}
