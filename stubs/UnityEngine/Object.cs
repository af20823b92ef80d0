// Stand-in for UnityEngine's Object, GameObject, Component, Behaviour, MonoBehaviour and Transform: the scene graph.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_destroyed, m_dying, m_asset;
        string m_name = "";
        public virtual string name { get { return m_name; } set { m_name = value ?? ""; } }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override bool Equals(object o) { return base.Equals(o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        static bool Dead(Object o) { return (object)o == null || o.m_destroyed; }
        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }
        public static void Destroy(Object obj) { Engine.Destroy(obj, false); }
        public static void DestroyObject(Object obj) { Engine.Destroy(obj, false); }
        public static void DestroyImmediate(Object obj) { Engine.Destroy(obj, true); }
        public static Object Instantiate(Object original) { return Engine.Instantiate(original); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Instantiate(original); }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    /// <summary>
    /// The min and max arguments are dropped here, while Unity's RangeAttribute keeps them in its
    /// public min and max fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool m_active = true;
        readonly Transform m_transform;
        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        // asset = true: a prefab object, not in the scene (no lifecycle, not found by Find).
        internal GameObject(string name, bool asset)
        {
            this.name = name; m_asset = asset;
            m_transform = new Transform { go = this };
            comps.Add(m_transform);
            if (!asset) Engine.roots.Add(this);
        }
        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        public int layer { get; set; }
        public bool activeSelf { get { return m_active; } }
        public bool activeInHierarchy { get { return m_active && (m_transform.parentT == null || m_transform.parentT.go.activeInHierarchy); } }
        internal bool live { get { return !m_asset && !m_destroyed && activeInHierarchy; } }
        public void SetActive(bool value)
        {
            if (value == m_active) return;
            bool was = live; m_active = value;
            Engine.LiveChanged(this, was);
        }
        public T AddComponent<T>() where T : Component { return (T)Engine.AddComponent(this, typeof(T), true); }
        public Component AddComponent(Type type) { return Engine.AddComponent(this, type, true); }
        public T GetComponent<T>() { foreach (var c in comps) if (c is T) return (T)(object)c; return default(T); }
        public Component GetComponent(Type type) { return comps.FirstOrDefault(type.IsInstanceOfType); }
        public T[] GetComponents<T>() { return comps.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (var g in Engine.Tree(this, includeInactive)) foreach (var c in g.comps) if (c is T) return (T)(object)c;
            return default(T);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Engine.Tree(this, includeInactive).SelectMany(g => g.comps.OfType<T>()).ToArray(); }
        public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, null, true); }
        public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, value, true); }
        public static GameObject Find(string name) { return Engine.Find(name); }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started, enabledCalled;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go == null ? null : go.transform; } }
        public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName) { go.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set { if (m_Enabled == value) return; m_Enabled = value; Engine.EnabledChanged(this); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) { Debug.Log(message); }
    }

    // Position and scale are kept per object; world values ignore rotation (no rendering here).
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> kids = new List<Transform>();
        Quaternion m_rot = Quaternion.identity;
        Vector3 m_euler;
        internal Transform() { }
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get { return m_rot; } set { m_rot = value; m_euler = value.eulerAngles; } }
        public Vector3 localEulerAngles { get { return m_euler; } set { m_euler = value; m_rot = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }
        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.position + Vector3.Scale(parentT.lossyScale, localPosition); }
            set { localPosition = parentT == null ? value : Vector3.Unscale(value - parentT.position, parentT.lossyScale); }
        }
        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentT) return;
            Vector3 pos = position, scale = lossyScale;
            Engine.Reparent(this, p);
            if (!worldPositionStays) return;
            position = pos;
            // Only world position and scale are carried over; localRotation is left as it was,
            // whereas Unity with worldPositionStays also keeps the world rotation.
            localScale = p == null ? scale : Vector3.Unscale(scale, p.lossyScale);
        }
        public Transform root { get { return parentT == null ? this : parentT.root; } }
        public int childCount { get { return kids.Count; } }
        /// <summary>
        /// An index out of range raises the list's ArgumentOutOfRangeException here, while Unity
        /// throws its own UnityException for an out-of-bounds child.
        /// </summary>
        public Transform GetChild(int index) { return kids[index]; }
        // A direct child by name, or a path "a/b" of children.
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (var part in name.Split('/')) if ((t = t.kids.Find(k => k.name == part)) == null) return null;
            return t;
        }
        public Transform FindChild(string name) { return Find(name); }
        /// <summary>
        /// The loop walks a copy of the child list, so children reparented or removed inside a
        /// foreach are still each visited once; Unity's enumerator reads children by index live, so
        /// such changes can make it skip children.
        /// </summary>
        public IEnumerator GetEnumerator() { return kids.ToArray().GetEnumerator(); }
    }
}
