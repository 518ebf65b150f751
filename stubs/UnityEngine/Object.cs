/*
 * Stand-in for the game engine (not the engine): the object model. Objects, game objects with their
 * components and transform tree, behaviours with Invoke and coroutines. The frame loop is in Host.cs.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        private string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj, float t = 0f) { Host.Destroy(obj, t); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Host.Clone(original); }
        public static Object Instantiate(Object original) { return Host.Clone(original); }
        /// <summary>
        /// Any object in a tree marks its root as kept across loads here, whereas Unity applies
        /// DontDestroyOnLoad only to root GameObjects or components on them.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            go.transform.Root().gameObject.persistent = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            Object[] found = FindObjectsOfType(typeof(T));
            return found.Length > 0 ? (T)found[0] : null;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Host.objects)
            {
                if (!go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                    found.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c))
                        found.Add(c);
            }
            Array result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++)
                result.SetValue(found[i], i);
            return (Object[])result;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool isAsset, persistent, selfActive = true;
        private Transform selfTransform;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform in this stub, so a cast to RectTransform always
            // succeeds, unlike Unity, where only UI objects have one.
            selfTransform = new RectTransform();
            selfTransform.Attach(this);
            components.Add(selfTransform);
            Host.objects.Add(this);
            Host.roots.Add(this);
        }

        public Transform transform { get { return selfTransform; } }
        public bool activeSelf { get { return selfActive; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !selfActive)
                    return false;
                Transform p = selfTransform.parent;
                return p == null ? !isAsset : p.gameObject.activeInHierarchy;
            }
        }

        /// <summary>
        /// Turning an object off calls no OnDisable here, unlike Unity, which calls it on each
        /// active script below.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            selfActive = value;
            if (!was && activeInHierarchy)
                Host.Wake(this, false);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            if (c is MonoBehaviour mb)
            {
                Host.behaviours.Add(mb);
                if (!Host.loading && activeInHierarchy)
                    Host.Wake(this, true);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t)
                    return t;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
                if (c is T t)
                    found.Add(t);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            selfTransform.Collect(found, includeInactive, true);
            return found.Count > 0 ? found[0] : default(T);
        }

        /// <summary>
        /// With no script that has the method, nothing happens here, whereas Unity's default
        /// SendMessage logs an error for a missing receiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed)
                    Host.Call(mb, methodName, value);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new char[] { '/' }, 2);
                foreach (GameObject root in Host.roots)
                {
                    if (root.name != parts[0])
                        continue;
                    Transform t = parts.Length > 1 ? root.transform.Find(parts[1]) : root.transform;
                    if (t != null && t.gameObject.activeInHierarchy)
                        return t.gameObject;
                }
                return null;
            }
            foreach (GameObject go in Host.objects)
                if (go.name == name && go.activeInHierarchy)
                    return go;
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Host.objects)
                if (go.tag == tag && go.activeInHierarchy)
                    return go;
            return null;
        }
    }

    public class Component : Object
    {
        private GameObject owner;

        internal void Attach(GameObject go) { owner = go; }

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return owner.GetComponentInChildren<T>(includeInactive); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            transform.Collect(found, includeInactive, false);
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null)
                    return c;
            }
            return default(T);
        }

        public void SendMessage(string methodName, object value = null) { owner.SendMessage(methodName, value); }
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        /// <summary>
        /// Position and SetParent take only the parent's position and scale into account, never its
        /// rotation, unlike Unity.
        /// </summary>
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
            set { localPosition = parentTransform == null ? value : Vector3.Divide(value - parentTransform.position, parentTransform.lossyScale); }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 worldPos = position, worldScale = lossyScale;
            bool was = gameObject.activeInHierarchy;
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            else
                Host.roots.Remove(gameObject);
            parentTransform = newParent;
            if (newParent != null)
                newParent.children.Add(this);
            else if (!gameObject.isAsset)
                Host.roots.Add(gameObject);
            if (worldPositionStays)
            {
                position = worldPos;
                localScale = newParent == null ? worldScale : Vector3.Divide(worldScale, newParent.lossyScale);
            }
            if (!was && gameObject.activeInHierarchy && !Host.loading)
                Host.Wake(gameObject, false);
        }

        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current.children.Find(c => c.name == part);
                if (current == null)
                    return null;
            }
            return current;
        }

        /// <summary>
        /// The angles are simply added to localEulerAngles, whereas Unity's Rotate composes a
        /// rotation in local space, which differs when more than one axis turns.
        /// </summary>
        public void Rotate(Vector3 eulers) { localEulerAngles += eulers; }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

        internal Transform Root()
        {
            Transform t = this;
            while (t.parentTransform != null)
                t = t.parentTransform;
            return t;
        }

        internal void Collect<T>(List<T> found, bool includeInactive, bool firstOnly)
        {
            if (!includeInactive && !gameObject.activeInHierarchy)
                return;
            foreach (Component c in gameObject.components)
                if (c is T t)
                {
                    found.Add(t);
                    if (firstOnly)
                        return;
                }
            foreach (Transform child in children.ToArray())
            {
                child.Collect(found, includeInactive, firstOnly);
                if (firstOnly && found.Count > 0)
                    return;
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        /// <summary>
        /// Setting this to false calls no OnDisable here, unlike Unity.
        /// </summary>
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                bool was = isEnabled;
                isEnabled = value;
                if (!was && value && this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy)
                    Host.Call(mb, "OnEnable", null);
            }
        }

        internal virtual void Tick(float deltaTime, float unscaledDeltaTime) { }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public void Invoke(string methodName, float time) { Host.invokes.Add(new Host.Pending(this, methodName, Time.time + time, -1f)); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Host.invokes.Add(new Host.Pending(this, methodName, Time.time + time, repeatRate)); }
        public void CancelInvoke() { Host.invokes.RemoveAll(p => p.target == this); }
        public void CancelInvoke(string methodName) { Host.invokes.RemoveAll(p => p.target == this && p.method == methodName); }
        public bool IsInvoking(string methodName) { return Host.invokes.Exists(p => p.target == this && p.method == methodName); }

        /// <summary>
        /// On an inactive object, the coroutine is dropped silently at its first step, whereas
        /// Unity logs an error and does not start it.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = this, routine = routine };
            Host.coroutines.Add(co);
            Host.Step(co);
            return co;
        }

        public void StopCoroutine(Coroutine routine) { Host.coroutines.Remove(routine); }

        public static void print(object message) { Console.WriteLine(message); }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
