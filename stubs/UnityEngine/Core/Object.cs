// Stand-in for UnityEngine's Object (plain engine stand-in): identity, names, Unity's null rules, Destroy and Find.
using System;
using System.Collections.Generic;
using System.Linq;
namespace UnityEngine
{
    public partial class Object
    {
        static int nextId;
        internal int instanceId;
        internal bool destroyed;
        string objName;
        public Object() { InitCore(); }
        /// <summary>
        /// IDs count up from 1 here, whereas Unity gives objects created at runtime negative
        /// instance IDs.
        /// </summary>
        internal virtual void InitCore() { instanceId = ++nextId; objName = ""; }
        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => objName;
        internal virtual void SetName(string value) => objName = value;
        public int GetInstanceID() => instanceId;
        public override string ToString() => $"{name} ({GetType().FullName})";
        public override int GetHashCode() => instanceId;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive(this);
        internal static bool Alive(Object o) => !(o is null) && !o.destroyed;
        internal void Check() { if (destroyed) throw new MissingReferenceException($"The object of type '{GetType().Name}' has been destroyed but you are still trying to access it."); }
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b)
        {
            if (a is null) return b is null || b.destroyed;
            if (b is null) return a.destroyed;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Unity's DestroyImmediate has no counterpart in this stub.
        /// </summary>
        public static void Destroy(Object obj) => Destroy(obj, 0);
        public static void Destroy(Object obj, float t)
        {
            if (!Alive(obj)) return;
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
            Engine.QueueDestroy(obj, t);
        }
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            var root = go.transform.root.gameObject;
            if (!ReferenceEquals(root, go)) Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
            else root.dontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)Engine.FindObjects(typeof(T), false).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindObjects(typeof(T), false).Cast<T>().ToArray();
    }
    public class MissingReferenceException : Exception { public MissingReferenceException(string message) : base(message) { } }
}
