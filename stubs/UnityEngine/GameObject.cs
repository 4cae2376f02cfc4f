// Part of a plain stand-in for the Unity engine: GameObject, components lookup and Instantiate's cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal Transform tr;
        [NonSerialized] internal bool asset, ddol, activeFlag = true;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool asset)
        {
            objName = name;
            this.asset = asset;
            tr = new Transform { go = this };
            components.Add(tr);
            Engine.objects.Add(this);
            Engine.Sync(tr);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public bool activeSelf => activeFlag;
        public bool activeInHierarchy => activeFlag && (tr.parentT == null || tr.parentT.go.activeInHierarchy);
        public bool CompareTag(string tag) => this.tag == tag;
        internal GameObject Root => tr.parentT == null ? this : tr.parentT.go.Root;
        internal bool Live => !destroyed && !dying && !Root.asset;

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            activeFlag = value;
            Engine.SyncTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return tr;
            if (type == typeof(RectTransform)) return MakeRect();
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            Engine.Sync(c);
            return c;
        }

        internal RectTransform MakeRect()
        {
            if (tr is RectTransform rect) return rect;
            var old = tr;
            var n = new RectTransform { go = this, lp = old.lp, lr = old.lr, ls = old.ls, parentT = old.parentT, children = old.children, awoken = old.awoken };
            foreach (var child in n.children) child.parentT = n;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = n;
            components[components.IndexOf(old)] = n;
            old.destroyed = true;
            tr = n;
            return n;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t) return t;
            return default;
        }
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components) if (c is T t) list.Add(t);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return default;
            foreach (var c in components) if (c is T t) return t;
            foreach (var child in tr.children)
            {
                var found = child.go.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default;
        }

        /// <summary>
        /// Finding no method is silent here, while Unity's default SendMessage logs that the
        /// message had no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                var m = Engine.Method(c.GetType(), methodName);
                if (m != null) Engine.Call(c, m, value);
            }
        }

        /// <summary>
        /// Matches the whole name only, while Unity also accepts a path with slashes through the
        /// hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (var go in Engine.objects) if (go.objName == name && go.Live && go.activeInHierarchy) return go;
            return null;
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        /// <summary>
        /// An undefined tag gives null in this stub, whereas Unity throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var go in Engine.objects) if (go.tag == tag && go.Live && go.activeInHierarchy) return go;
            return null;
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            var src = original is Component oc ? oc.go : original as GameObject;
            if (!src) throw new ArgumentException("The Object you want to instantiate is null or not a GameObject/Component.");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            var root = CopyTree(src, null, map, pairs);
            root.objName = src.objName + "(Clone)";
            root.tr.lp = position ?? src.tr.position;
            root.tr.lr = rotation ?? src.tr.rotation;
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            Engine.SyncTree(root);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.objName, false) { tag = src.tag, activeFlag = src.activeFlag };
            if (src.tr is RectTransform) pairs.Add((src.tr, go.MakeRect()));
            go.tr.lp = src.tr.lp;
            go.tr.lr = src.tr.lr;
            go.tr.ls = src.tr.ls;
            if (parent != null) { go.tr.parentT = parent; parent.children.Add(go.tr); }
            map[src] = go;
            map[src.tr] = go.tr;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = go;
                go.components.Add(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (var child in src.tr.children) CopyTree(child.go, go.tr, map, pairs);
            return go;
        }

#pragma warning disable SYSLIB0050 // NonSerialized marks the engine's own bookkeeping fields
        /// <summary>
        /// Copies every instance field not marked NonSerialized, private ones included. Unity's
        /// Instantiate copies only serialized fields, so there private fields without
        /// SerializeField start at their defaults.
        /// </summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.Attributes & FieldAttributes.NotSerialized) == 0) f.SetValue(to, Remap(f.GetValue(from), map));
        }

#pragma warning restore SYSLIB0050

        /// <summary>
        /// Only Objects and arrays or List&lt;&gt; of Objects get new values here. Other reference
        /// values, such as plain serializable classes or arrays of numbers, end up shared with the
        /// original, whereas Unity copies them.
        /// </summary>
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var copy) ? copy : o;
            var type = value?.GetType();
            if (value is Array array && typeof(Object).IsAssignableFrom(type.GetElementType()))
            {
                var result = (Array)array.Clone();
                for (int i = 0; i < result.Length; i++) result.SetValue(Remap(array.GetValue(i), map), i);
                return result;
            }
            if (value is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)
                && typeof(Object).IsAssignableFrom(type.GetGenericArguments()[0]))
            {
                var result = (IList)Activator.CreateInstance(type);
                foreach (var item in list) result.Add(Remap(item, map));
                return result;
            }
            return value;
        }
    }
}
