// Stand-in for UnityEngine's Transform and RectTransform (plain engine stand-in): hierarchy and local/world TRS.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentTr;
        internal List<Transform> children;
        Vector3 localPos, scale;
        Quaternion localRot;
        internal override void InitCore() { base.InitCore(); children = new List<Transform>(); scale = Vector3.one; localRot = Quaternion.identity; }
        internal void CopyFrom(Transform t)
        {
            localPos = t.localPos; localRot = t.localRot; scale = t.scale;
            parentTr = t.parentTr; children = t.children;
            foreach (var c in children) c.parentTr = this;
            if (parentTr != null) parentTr.children[parentTr.children.IndexOf(t)] = this;
        }

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value.normalized; }
        public Vector3 localScale { get => scale; set => scale = value; }
        public Vector3 position
        {
            get => parentTr == null ? localPos : parentTr.TransformPoint(localPos);
            set => localPos = parentTr == null ? value : parentTr.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentTr == null ? localRot : (parentTr.rotation * localRot).normalized;
            set => localRot = parentTr == null ? value.normalized : (Quaternion.Inverse(parentTr.rotation) * value.normalized).normalized;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentTr == null ? scale : Vector3.Scale(parentTr.lossyScale, scale);
        public Vector3 right { get => rotation * Vector3.right; set => rotation = FromTo(Vector3.right, value); }
        static Quaternion FromTo(Vector3 a, Vector3 b)
        {
            a = a.normalized; b = b.normalized;
            var d = Vector3.Dot(a, b);
            if (d > 0.999999f) return Quaternion.identity;
            if (d >= -0.999999f) return Quaternion.AngleAxis(Vector3.Angle(a, b), Vector3.Cross(a, b));
            var x = Math.Abs(a.x) < Math.Abs(a.y) ? (Math.Abs(a.x) < Math.Abs(a.z) ? Vector3.right : Vector3.forward) : (Math.Abs(a.y) < Math.Abs(a.z) ? Vector3.up : Vector3.forward);
            return Quaternion.AngleAxis(180, Vector3.Cross(x, a));
        }
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = localPos + localRot * Vector3.Scale(scale, p);
            return parentTr == null ? v : parentTr.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = Quaternion.Inverse(localRot) * ((parentTr == null ? p : parentTr.InverseTransformPoint(p)) - localPos);
            return new Vector3(Div(v.x, scale.x), Div(v.y, scale.y), Div(v.z, scale.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;
        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) => position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = localRot * q;
            else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => Rotate(new Vector3(x, y, z), relativeTo);

        public Transform parent { get => parentTr; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t.parentTr != null) t = t.parentTr; return t; } }
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.parentTr) if (t == p) return true; return false; }
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentTr) return;
            if (p != null && p.IsChildOf(this)) { Debug.LogError("Cannot set the parent: it would create a cycle."); return; }
            Vector3 wp = position, ls = lossyScale; var wr = rotation;
            var was = go.Effective;
            var oldRoot = go.Root;
            parentTr?.children.Remove(this);
            parentTr = p;
            p?.children.Add(this);
            if (p == null && oldRoot.dontDestroy) go.dontDestroy = true;
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                var ps = p == null ? Vector3.one : p.lossyScale;
                scale = new Vector3(Div(ls.x, ps.x), Div(ls.y, ps.y), Div(ls.z, ps.z));
            }
            if (was != go.Effective) Engine.Propagate(go, !was);
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Here anchoredPosition is just localPosition's x and y; in Unity it is measured from the
        /// anchor reference point, so the two agree only when the anchors sit at the parent's
        /// centre.
        /// </summary>
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
    }
}
