// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour): only the members that src/ and host/ call, behaving as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name = "";
        internal bool destroyed, keep;
        public virtual string name { get { return _name; } set { _name = value; } }

        static bool Dead(Object o) { return o is null || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }
        public override bool Equals(object o) { return o is Object other ? this == other : base.Equals(o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// Gives just the name, unlike Unity, whose ToString adds the object's type in parentheses
        /// after it.
        /// </summary>
        public override string ToString() { return name; }

        public static void Destroy(Object obj, float t = 0) { Engine.Destroy(obj, t); }
        public static void DontDestroyOnLoad(Object obj) { ((obj as Component)?.gameObject ?? obj as GameObject).keep = true; }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var g in Engine.objects.ToList())
                if (g.activeInHierarchy)
                    foreach (var c in g.components)
                        if (c is T t && (!(c is Behaviour b) || b.enabled)) return t;
            return null;
        }

        /// <summary>Copies a GameObject (or a component's GameObject) with its children and components; references
        /// inside the copied hierarchy point into the copy.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var src = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(src, null, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            copy.transform.position = position;
            copy.transform.rotation = rotation.x == 0 && rotation.y == 0 && rotation.z == 0 && rotation.w == 0 ? Quaternion.identity : rotation.normalized;
            if (copy.activeInHierarchy) Engine.Activate(copy, true);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            // The copy keeps the source's name, unlike Unity, which appends "(Clone)" to the name
            // of an instantiated root.
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            g.activeSelf = src.activeSelf;
            map[src] = g; map[src.transform] = g.transform;
            g.transform.SetLocal(parent, src.transform.localPosition, src.transform.localRotation, src.transform.localScale);
            foreach (var c in src.components)
                if (!(c is Transform)) map[c] = g.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (var child in src.transform.children) CloneTree(child.gameObject, g.transform, map);
            return g;
        }

        static readonly HashSet<Type> bases = new HashSet<Type> { typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabledField = b.enabledField;
            // Every instance field is copied, private and non-serialized ones included, unlike
            // Unity, which clones only serialized fields.
            for (var t = from.GetType(); !bases.Contains(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(from);
                    if (v is Object o && map.TryGetValue(o, out var mapped)) v = mapped;
                    else if (v is Object[] arr) { var a = (Object[])arr.Clone(); for (int i = 0; i < a.Length; i++) if (a[i] is Object e && map.TryGetValue(e, out var m)) a[i] = m; v = a; }
                    f.SetValue(to, v);
                }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; internal set; } = true;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            Engine.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeInHierarchy { get { return activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Engine.Activate(this, value);
        }

        internal Component Attach(Component c) { c.gameObject = this; components.Add(c); return c; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = Attach((Component)Activator.CreateInstance(type, true));
            if (activeInHierarchy && !Engine.loading) Engine.Wake(c);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInParent<T>() { return transform.GetComponentInParent<T>(); }
        public bool CompareTag(string t) { return tag == t; }

        public static GameObject FindGameObjectWithTag(string t) { return FindGameObjectsWithTag(t).FirstOrDefault(); }
        /// <summary>
        /// A tag that is not defined yields an empty array here, unlike Unity, which throws for an
        /// undefined tag.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string t) { return Engine.objects.Where(g => g.tag == t && g.activeInHierarchy).ToArray(); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.gameObject.GetComponent<T>() is T found) return found;
            return default;
        }
        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            void Walk(Transform t) { if (t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.components.OfType<T>()); foreach (var c in t.children) Walk(c); }
            Walk(transform);
            return list.ToArray();
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true, awoken, started, live;
        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (awoken && gameObject.activeInHierarchy) Engine.Switch(this, value);
            }
        }
    }

    public class Coroutine { }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) { Debug.Log(message); }
        public void Invoke(string method, float time) { Engine.Schedule(this, method, time, -1); }
        public void InvokeRepeating(string method, float time, float rate) { Engine.Schedule(this, method, time, rate); }
        public void CancelInvoke(string method) { Engine.invokes.RemoveAll(i => i.target == this && i.method == method); }
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
    }
}
