// Stand-in for UnityEngine's Component, Behaviour and MonoBehaviour (plain engine stand-in): messages, Invoke, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, enableSent;
        public GameObject gameObject { get { Check(); return go; } }
        public Transform transform { get { Check(); return go.tr; } }
        public string tag { get => go.tag; set => go.tag = value; }
        internal override string GetName() => go?.name ?? base.GetName();
        internal override void SetName(string value) { if (go != null) go.name = value; else base.SetName(value); }
        /// <summary>
        /// CompareTag here is a plain string comparison, so a tag that is not defined just gives
        /// false, where Unity logs an error.
        /// </summary>
        public bool CompareTag(string tag) => go.CompareTag(tag);
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => go.GetComponentInParent<T>(includeInactive);
        public void SendMessage(string methodName) => go.SendMessage(methodName);
        public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);

        // Hooks for engine stand-in components, called where a MonoBehaviour gets Awake/OnEnable/OnDisable/OnDestroy.
        internal virtual void EngineAwake() { }
        internal virtual void EngineEnable() { }
        internal virtual void EngineDisable() { }
        internal virtual void EngineDestroy() { }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag;
        internal override void InitCore() { base.InitCore(); enabledFlag = true; }
        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (go == null || !go.Effective || destroyed) return;
                if (value) Engine.Activate(this); else Engine.Deactivate(this);
            }
        }
        public bool isActiveAndEnabled => enabledFlag && go != null && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started, startQueued;

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time);
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.mb == this);
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.mb == this && i.name == methodName);
        public bool IsInvoking() => Engine.invokes.Exists(i => i.mb == this);
        public bool IsInvoking(string methodName) => Engine.invokes.Exists(i => i.mb == this && i.name == methodName);

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutine.Start(this, routine);
        public void StopAllCoroutines() { foreach (var c in Engine.coroutines.ToArray()) if (c.owner == this) c.Stop(); }
    }

    public enum Space { World = 0, Self = 1 }
}
