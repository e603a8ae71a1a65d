// Stand-in for UnityEngine's GameObject (plain engine stand-in): components, activation, tags, layers, Find and messages.
using System;
using System.Collections.Generic;
using System.Linq;
namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal Transform tr;
        internal readonly List<Component> comps = new List<Component>();
        internal bool selfActive = true, dontDestroy, prefab, dying;
        string tagName = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) { this.name = name; SetTransform(new Transform()); Engine.all.Add(this); }
        public GameObject(string name, params Type[] components) : this(name) { foreach (var t in components) AddComponent(t); }

        internal void SetTransform(Transform t) { t.go = this; tr = t; comps.Insert(0, t); }
        public Transform transform { get { Check(); return tr; } }
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag here; Unity throws for a tag not defined in the
        /// project's tag list.
        /// </summary>
        public string tag { get => tagName; set => tagName = value ?? "Untagged"; }
        /// <summary>
        /// Any int is kept as the layer here; Unity accepts only 0 to 31 and logs an error
        /// otherwise.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf => selfActive;
        public bool activeInHierarchy => selfActive && (tr.parentTr == null || tr.parentTr.go.activeInHierarchy);
        public bool CompareTag(string tag) => tagName == tag;
        internal GameObject Root => tr.root.go;
        internal bool Live
        {
            get
            {
                if (destroyed || dying) return false;
                for (var t = tr; t != null; t = t.parentTr) if (t.go.prefab) return false;
                return true;
            }
        }
        internal bool Effective => Live && activeInHierarchy;

        public void SetActive(bool value)
        {
            Check();
            if (selfActive == value) return;
            var was = Effective;
            selfActive = value;
            if (was != Effective) Engine.Propagate(this, !was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            Check();
            if (type == typeof(Transform)) return null;
            if (type == typeof(RectTransform))
            {
                if (tr is RectTransform) return null;
                var rt = new RectTransform();
                rt.CopyFrom(tr);
                comps.Remove(tr); tr.destroyed = true;
                SetTransform(rt);
                return rt;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && !req.IsAbstract && !req.IsInterface && typeof(Component).IsAssignableFrom(req) && GetComponent(req) == null) AddComponent(req);
            var c = (Component)Engine.Create(type);
            c.go = this;
            comps.Add(c);
            if (Effective) Engine.Activate(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) { Check(); foreach (var c in comps) if (type.IsInstanceOfType(c)) return c; return null; }
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)ChildComps(typeof(T), includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => ChildComps(typeof(T), includeInactive).Cast<T>().ToArray();
        public T GetComponentInParent<T>(bool includeInactive = false) => (T)(object)ParentComps(typeof(T), includeInactive).FirstOrDefault();

        IEnumerable<Component> ChildComps(Type type, bool inactive)
        {
            if (!inactive && !activeInHierarchy) yield break;
            foreach (var c in comps) if (type.IsInstanceOfType(c)) yield return c;
            foreach (var ch in tr.children.ToArray())
                foreach (var c in ch.go.ChildComps(type, inactive)) yield return c;
        }
        IEnumerable<Component> ParentComps(Type type, bool inactive)
        {
            for (var t = tr; t != null; t = t.parentTr)
                if (inactive || t.go.activeInHierarchy)
                    foreach (var c in t.go.comps) if (type.IsInstanceOfType(c)) yield return c;
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {methodName} has no receiver!");
        }
        internal bool Deliver(string methodName, object value)
        {
            if (!Effective) return false;
            var any = false;
            foreach (var c in comps.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) any |= Engine.Send(mb, methodName, value, true);
            return any;
        }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                var parts = name.Trim('/').Split('/');
                foreach (var go in Engine.LiveObjects())
                    if (go.tr.parentTr == null && go.activeInHierarchy && go.name == parts[0])
                    {
                        var t = parts.Length == 1 ? go.tr : go.tr.Find(string.Join("/", parts.Skip(1)));
                        if (t != null && t.go.activeInHierarchy) return t.go;
                    }
                return null;
            }
            return Engine.LiveObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }
        /// <summary>
        /// A tag that is not defined just finds nothing here; Unity throws when the tag is not
        /// defined in the project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.LiveObjects().FirstOrDefault(g => g.activeInHierarchy && g.tagName == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.LiveObjects().Where(g => g.activeInHierarchy && g.tagName == tag).ToArray();
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
