// Stand-in for the Unity engine (UnityEngine.dll): objects, components and their life cycle, run
// by the Engine class in frames of simulated time. Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && this == null; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        /// <summary>
        /// Gives the short type name, as in "Player (GameObject)", where Unity prints the full name
        /// with its namespace, as in "Player (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        /// <summary>Destroys at the end of the frame, or t seconds of game time later.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj == null) return;
            if (t <= 0f) Engine.pendingDestroy.Add(obj);
            else Engine.Schedule(t, -1f, obj, () => Engine.pendingDestroy.Add(obj));
        }

        /// <summary>
        /// Marks the root of the target's hierarchy even when the target is a child, whereas Unity
        /// applies this only to root objects and logs a warning for others.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Looks only among components, so FindObjectsOfType<GameObject>() returns an empty
            // array here, unlike Unity, which returns the active GameObjects.
            return Engine.live.Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<T>()).ToArray();
        }

        /// <summary>Deep copy of the hierarchy and its components' serialized fields; references inside
        /// the copy point at the copies.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // The cast throws InvalidCastException when a Component is passed, while Unity copies
            // that component's whole object and returns the copied component.
            GameObject copy = Cloner.Clone((GameObject)original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Activate(copy);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool dontDestroyOnLoad;
        internal bool inScene = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Engine.live.Add(this);
            if (Engine.building) Engine.built.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy
        {
            get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            List<GameObject> all = transform.SelfAndDescendants().Select(t => t.gameObject).ToList();
            List<bool> before = all.Select(g => g.activeInHierarchy).ToList();
            activeSelfValue = value;
            for (int i = 0; i < all.Count; i++)
            {
                if (before[i] == all[i].activeInHierarchy) continue;
                if (value) Engine.Activate(all[i], false);
                else Engine.Deactivate(all[i]);
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            if (c is Transform replacement)
            {
                Transform old = transform;
                replacement.CopyFrom(old);
                components[0] = replacement;
                replacement.gameObject = this;
                old.destroyed = true;
                return c;
            }
            Attach(c);
            if (c is Behaviour b && inScene && activeInHierarchy && !Engine.building) Engine.AwakeAndEnable(b);
            return c;
        }

        public T GetComponent<T>() { return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return transform.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return transform.GetComponentsInChildren<T>(); }

        /// <summary>Finds an active scene object by name.</summary>
        public static GameObject Find(string name)
        {
            // Compares the whole name, so a path such as "Parent/Child" finds nothing here, unlike
            // Unity, which follows such a path down the hierarchy.
            return Engine.live.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        /// <summary>Calls the named method on every script of this object that has it.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A message that no script handles is dropped without a word, whereas Unity by default
            // logs an error that the message has no receiver.
            foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
            {
                MethodInfo m = Engine.FindMethod(mb.GetType(), methodName, 1) ?? Engine.FindMethod(mb.GetType(), methodName, 0);
                if (m != null) m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;
        public GameObject gameObject { get { return owner; } internal set { owner = value; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            foreach (Transform t in transform.SelfAndDescendants())
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return transform.SelfAndDescendants().Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.GetComponents<T>()).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            // Walks up through inactive objects as well, unlike Unity's GetComponentInParent
            // without includeInactive, which skips components on inactive objects.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;
        [NonSerialized] internal bool awoken;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (!awoken || !gameObject.activeInHierarchy || !gameObject.inScene) return;
                Engine.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;

        public void Invoke(string methodName, float time) { Engine.ScheduleMethod(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.ScheduleMethod(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Engine.timers.RemoveAll(t => t.owner == (Object)this && t.method != null); }
        public void CancelInvoke(string methodName) { Engine.timers.RemoveAll(t => t.owner == (Object)this && t.method == methodName); }
        public bool IsInvoking(string methodName) { return Engine.timers.Any(t => t.owner == (Object)this && t.method == methodName); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Engine.FindMethod(GetType(), methodName, 0).Invoke(this, null));
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitingFor;
        internal int resumeFrame;
    }

    public sealed class WaitForEndOfFrame { }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard output only, where Unity sends the message to its console and log
        /// file.
        /// </summary>
        public static void Log(object message) { Console.WriteLine(message); }
    }

    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
}
