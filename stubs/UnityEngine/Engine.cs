// Stand-in for Unity's player loop: lifecycle messages, frames (Engine.Tick), Destroy, Instantiate, Find, SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Object> pending = new List<Object>();
        internal static readonly List<WWW> requests = new List<WWW>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Scene roots in creation order.</summary>
        public static IList<GameObject> Roots { get { return roots.AsReadOnly(); } }
        /// <summary>WWW requests not yet delivered.</summary>
        public static int PendingRequests { get { lock (requests) return requests.Count; } }

        /// <summary>One frame: WWW results, Start, Update, LateUpdate, then input reset, end-of-frame destroys, time.</summary>
        public static void Tick(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            WWW[] done;
            lock (requests) { done = requests.Where(w => w.ready).ToArray(); requests.RemoveAll(w => done.Contains(w)); }
            foreach (var w in done) w.Publish();
            var live = new List<Component>();
            for (bool again = true; again; )    // objects made in a Start start too before any Update, as in Unity
            {
                again = false;
                live.Clear();
                foreach (var r in roots.ToArray()) CollectLive(r, live);
                foreach (var c in live) if (!c.started && Runnable(c)) { c.started = again = true; Call(c, "Start"); }
            }
            // Frames here send only Start, Update and LateUpdate, unlike Unity, which also sends
            // FixedUpdate on each fixed timestep.
            foreach (var c in live) if (c.started && Runnable(c)) Call(c, "Update");
            foreach (var c in live) if (c.started && Runnable(c)) Call(c, "LateUpdate");
            Input.keys.Clear();
            while (pending.Count > 0) { var o = pending[0]; pending.RemoveAt(0); Kill(o); }
            Time.time += deltaTime; Time.frameCount++;
        }

        /// <summary>Input.GetKey returns true for this key during the next frame.</summary>
        public static void PressKey(KeyCode key) { Input.keys.Add(key); }

        /// <summary>Sends OnApplicationQuit to the active scene's scripts.</summary>
        public static void Quit()
        {
            var live = new List<Component>();
            foreach (var r in roots.ToArray()) CollectLive(r, live);
            foreach (var c in live) Call(c, "OnApplicationQuit");
        }

        public static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Console.Error.WriteLine("ERROR: " + e);
        }

        static void CollectLive(GameObject g, List<Component> into)
        {
            if (!g.live) return;
            into.AddRange(g.comps.Where(c => c is MonoBehaviour));
            foreach (var k in g.transform.kids) CollectLive(k.go, into);
        }

        static bool Runnable(Component c) { return !c.m_destroyed && c.awoken && c.go.live && ((Behaviour)c).enabled; }

        /// <summary>The object and its descendants, depth first; without inactive ones unless asked.</summary>
        internal static List<GameObject> Tree(GameObject g, bool includeInactive, List<GameObject> into = null)
        {
            into = into ?? new List<GameObject>();
            if (!includeInactive && !g.activeInHierarchy) return into;
            into.Add(g);
            foreach (var k in g.transform.kids) Tree(k.go, includeInactive, into);
            return into;
        }

        // Finds a method by name on the type or its bases (any visibility) taking n parameters.
        internal static MethodInfo Method(Type t, string name, int n)
        {
            string key = t.AssemblyQualifiedName + ":" + name + ":" + n;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (var x = t; x != null && m == null; x = x.BaseType)
                m = x.GetMethods(All).FirstOrDefault(i => i.Name == name && i.GetParameters().Length == n);
            return methods[key] = m;
        }

        // Invokes a message on a script, logging (not throwing) what the game code throws, as Unity does.
        // A lifecycle message takes no argument; SendMessage prefers a method taking one argument when given a value.
        internal static bool Call(Component c, string name, object arg = null, bool message = false)
        {
            if (!(c is MonoBehaviour)) return false;
            var t = c.GetType();
            var m = !message ? Method(t, name, 0) : arg != null ? Method(t, name, 1) ?? Method(t, name, 0) : Method(t, name, 0) ?? Method(t, name, 1);
            if (m == null) return false;
            try { m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (Exception e) { LogException(e); }
            return true;
        }

        internal static void SendMessage(GameObject g, string name, object value, bool requireReceiver)
        {
            bool any = false;
            foreach (var c in g.comps.ToArray()) if (!c.m_destroyed) any |= Call(c, name, value, true);
            if (!any && requireReceiver) Debug.LogError("SendMessage " + name + " has no receiver! (" + g.name + ")");
        }

        internal static Component AddComponent(GameObject g, Type t, bool lifecycle)
        {
            if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract || t == typeof(Transform)) throw new ArgumentException("AddComponent: cannot add " + t);
            Component c;
            try { c = (Component)Activator.CreateInstance(t, true); }
            catch (TargetInvocationException e) { throw e.InnerException; }
            c.go = g; g.comps.Add(c);
            if (lifecycle && g.live) Wake(c);
            return c;
        }

        static void Wake(Component c)
        {
            if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
            var b = c as Behaviour;
            if (b != null && b.enabled && !c.enabledCalled && !c.m_destroyed && c.go.live) { c.enabledCalled = true; Call(c, "OnEnable"); }
        }

        internal static void LiveChanged(GameObject g, bool was)
        {
            bool now = g.live;
            if (now && !was) Activate(g); else if (was && !now) Deactivate(g);
        }

        // Awake (once) and OnEnable for the scripts of an object that became active in the scene, then its children.
        static void Activate(GameObject g)
        {
            foreach (var c in g.comps.ToArray()) { if (!g.live) return; if (!c.m_destroyed) Wake(c); }
            foreach (var k in g.transform.kids.ToArray()) if (g.live && k.go.live) Activate(k.go);
        }

        static void Deactivate(GameObject g)
        {
            foreach (var c in g.comps.ToArray()) if (c.enabledCalled) { c.enabledCalled = false; Call(c, "OnDisable"); }
            foreach (var k in g.transform.kids.ToArray()) Deactivate(k.go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.go == null || !b.go.live || !b.awoken || b.m_destroyed) return;
            if (b.enabled && !b.enabledCalled) { b.enabledCalled = true; Call(b, "OnEnable"); }
            else if (!b.enabled && b.enabledCalled) { b.enabledCalled = false; Call(b, "OnDisable"); }
        }

        internal static void Reparent(Transform t, Transform p)
        {
            for (var q = p; q != null; q = q.parentT) if (q == t) throw new InvalidOperationException("Cannot make an object its own descendant");
            bool was = t.go.live;
            if (t.parentT != null) t.parentT.kids.Remove(t); else roots.Remove(t.go);
            t.parentT = p;
            if (p != null) p.kids.Add(t); else if (!t.go.m_asset) roots.Add(t.go);
            LiveChanged(t.go, was);
        }

        internal static void Destroy(Object o, bool now)
        {
            if ((object)o == null || o.m_destroyed) return;
            if (o.m_asset || (o is Component && ((Component)o).go.m_asset)) { Debug.LogError("Destroying assets is not permitted: " + o.name); return; }
            if (now) Kill(o); else if (!pending.Contains(o)) pending.Add(o);
        }

        static void Kill(Object o)
        {
            if (o.m_destroyed || o.m_dying) return;
            var g = o as GameObject;
            if (g != null)
            {
                var all = Tree(g, true);
                foreach (var x in all) { x.m_dying = true; foreach (var c in x.comps) c.m_dying = true; }
                Deactivate(g);
                foreach (var x in all) foreach (var c in x.comps.ToArray()) if (c.awoken) Call(c, "OnDestroy");
                if (g.transform.parentT != null) g.transform.parentT.kids.Remove(g.transform); else roots.Remove(g);
                foreach (var x in all) { x.m_destroyed = true; foreach (var c in x.comps) c.m_destroyed = true; }
                return;
            }
            var comp = o as Component;
            if (comp is Transform) { Debug.LogError("Destroying the Transform component is not allowed"); return; }
            if (comp != null)
            {
                comp.m_dying = true;
                if (comp.enabledCalled) { comp.enabledCalled = false; Call(comp, "OnDisable"); }
                if (comp.awoken) Call(comp, "OnDestroy");
                comp.go.comps.Remove(comp);
            }
            o.m_destroyed = true;
        }

        // GameObject.Find: an active scene object by name, or by a path "a/b" of names (a leading "/" means a root).
        internal static GameObject Find(string path)
        {
            var parts = path.Split('/');
            foreach (var r in roots.ToArray()) foreach (var g in Tree(r, false))
                {
                    if (g.m_asset || g.name != parts[parts.Length - 1]) continue;
                    var t = g.transform; int i = parts.Length - 2;
                    for (; i >= 0 && parts[i] != ""; i--) { t = t.parentT; if (t == null || t.name != parts[i]) break; }
                    if (i < 0 || (parts[i] == "" && t.parentT == null)) return g;
                }
            return null;
        }

        // Instantiate: copies the hierarchy and the scripts' serialized fields; references inside point at the copies.
        internal static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original is Component ? ((Component)original).go : null);
            // A copied object that is neither a GameObject nor a Component gets a fresh instance
            // with only its name set, and none of the original's field values, unlike Unity, which
            // copies the serialized data of, for example, a ScriptableObject.
            if (src == null) { var o = (Object)Activator.CreateInstance(original.GetType(), true); o.name = original.name + "(Clone)"; return o; }
            var map = new Dictionary<Object, Object>();
            var root = CloneTree(src, null, map);
            root.name = src.name + "(Clone)";
            foreach (var kv in map.ToArray()) if (kv.Key is Component && !(kv.Key is Transform)) CopyFields((Component)kv.Key, (Component)kv.Value, map);
            foreach (var v in map.Values) v.m_asset = false;
            roots.Add(root);
            if (root.live) Activate(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject s, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(s.name, true) { layer = s.layer, m_active = s.m_active };
            map[s] = g; map[s.transform] = g.transform;
            var t = g.transform;
            t.localPosition = s.transform.localPosition; t.localRotation = s.transform.localRotation;
            t.localEulerAngles = s.transform.localEulerAngles; t.localScale = s.transform.localScale;
            if (parent != null) { t.parentT = parent; parent.kids.Add(t); }
            foreach (var c in s.comps) if (!(c is Transform)) map[c] = AddComponent(g, c.GetType(), false);
            foreach (var k in s.transform.kids) CloneTree(k.go, t, map);
            return g;
        }

        internal static bool Serialized(FieldInfo f)
        {
            return !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType)
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(All))
                {
                    if (!Serialized(f)) continue;
                    bool ok;
                    var v = CopyValue(f.FieldType, f.GetValue(from), map, out ok);
                    if (ok) f.SetValue(to, v);
                }
        }

        // What Unity serializes: engine objects (remapped), values, strings, arrays/Lists of those, [Serializable] classes.
        static bool Copyable(Type t)
        {
            // Any value type counts as copyable here, unlike Unity, which serializes a custom
            // struct only when it is marked [Serializable].
            return typeof(Object).IsAssignableFrom(t) || t.IsValueType || t == typeof(string)
                || (t.IsClass && t.IsSerializable && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t));
        }

        static object CopyValue(Type t, object v, Dictionary<Object, Object> map, out bool ok)
        {
            ok = true;
            Object o = v as Object; Object r;
            if (v == null) return null;
            if (typeof(Object).IsAssignableFrom(t)) return (object)o != null && map.TryGetValue(o, out r) ? r : v;
            if (t.IsValueType || t == typeof(string)) return v;
            bool list = t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
            if (t.IsArray || list)
            {
                var et = list ? t.GetGenericArguments()[0] : t.GetElementType();
                if (!(ok = Copyable(et))) return null;
                bool _;
                var items = ((IEnumerable)v).Cast<object>().Select(x => CopyValue(et, x, map, out _)).ToArray();
                if (list) { var l = (IList)Activator.CreateInstance(t); foreach (var x in items) l.Add(x); return l; }
                var a = Array.CreateInstance(et, items.Length);
                Array.Copy(items, a, items.Length);
                return a;
            }
            if (!(ok = Copyable(t))) return null;
            // A serializable class value gets a shallow MemberwiseClone in this stub. Its nested
            // objects stay shared with the original, and engine object references inside it are
            // not remapped to the copies. Unity instead serializes such classes inline, so an
            // instantiated copy gets independent nested data.
            return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
        }
    }
}
