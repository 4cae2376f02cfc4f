// Part of a plain stand-in for the Unity engine: Object, Component, Behaviour, MonoBehaviour, coroutines, attributes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        [NonSerialized] internal int id = ++nextId;
        [NonSerialized] internal bool destroyed, dying;
        [NonSerialized] internal string objName = "";

        public string name
        {
            get => this is Component c ? c.go.objName : objName;
            set { if (this is Component c) c.go.objName = value; else objName = value; }
        }
        public int GetInstanceID() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object x ? this == x : o == null && destroyed;
        public override int GetHashCode() => id;

        public static Object Instantiate(Object original) => GameObject.Clone(original, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => GameObject.Clone(original, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)GameObject.Clone(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)GameObject.Clone(original, position, rotation);

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj) Engine.destroyQueue.Add((obj, Engine.clock + t));
        }
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (var go in Engine.objects)
            {
                if (!go.Live || !go.activeInHierarchy) continue;
                if (go is T g) found.Add(g);
                foreach (var c in go.components) if (c is T t) found.Add(t);
            }
            return found.ToArray();
        }

        /// <summary>
        /// Unity warns when given an object that is not at the root, but this stub silently marks
        /// the whole root hierarchy to be kept.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target is Component c ? c.go : target as GameObject;
            if (go) go.Root.ddol = true;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        [NonSerialized] internal bool awoken, onEnabled, started, startQueued;

        public GameObject gameObject => go;
        public Transform transform => go.tr;
        public string tag { get => go.tag; set => go.tag = value; }
        /// <summary>
        /// This is a plain string comparison, so a tag that is not defined simply gives false here,
        /// whereas Unity logs an error for an undefined tag.
        /// </summary>
        public bool CompareTag(string tag) => go.tag == tag;
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set { if (m_Enabled == value) return; m_Enabled = value; Engine.Sync(this); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal List<Coroutine> routines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);

        public Coroutine StartCoroutine(string methodName)
        {
            var m = Engine.Method(GetType(), methodName);
            if (m == null) { Engine.Record("error", "Coroutine '" + methodName + "' couldn't be started!"); return null; }
            if (!Runnable()) return Begin(null, methodName);
            IEnumerator e;
            try { e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[1]); }
            catch (Exception ex) { Engine.Fail(ex, GetType().Name + "." + methodName); return null; }
            return Begin(e, methodName);
        }

        bool Runnable() => !destroyed && !dying && go.Live && go.activeInHierarchy;

        Coroutine Begin(IEnumerator routine, string methodName)
        {
            if (!Runnable())
            {
                Engine.Record("error", "Coroutine couldn't be started because the the game object '" + go.objName + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this, root = routine, methodName = methodName };
            co.stack.Push(routine);
            routines.Add(co);
            Engine.coroutines.Add(co);
            Engine.Step(co);
            return co;
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null) Engine.Stop(routine); }
        public void StopCoroutine(IEnumerator routine) { foreach (var c in routines.ToArray()) if (c.root == routine) Engine.Stop(c); }
        public void StopAllCoroutines() { foreach (var c in routines.ToArray()) Engine.Stop(c); }

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.clock + time));
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal object wait;
        internal int frame;
        internal double resumeAt;
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
    }
}
