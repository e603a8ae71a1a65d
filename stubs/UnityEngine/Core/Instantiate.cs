// Stand-in for UnityEngine's Object.Instantiate (plain engine stand-in): deep copy of a hierarchy with references re-pointed to the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
namespace UnityEngine
{
    public partial class Object
    {
        /// <summary>
        /// Unity's overloads that take only a parent, or a parent and worldPositionStays, have no
        /// counterpart in this stub.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, true, position, rotation);

        static Object Clone(Object original, Transform parent, bool hasPose, Vector3 pos, Quaternion rot)
        {
            if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var srcGo = original as GameObject ?? (original as Component)?.go;
            if (srcGo == null)
            {
                var copy = (Object)Engine.Create(original.GetType());
                map[original] = copy;
                Copier.CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var pairs = new List<(Component src, Component dst)>();
            var root = CloneTree(srcGo, map, pairs);
            foreach (var (s, d) in pairs)
            {
                if (s is Transform st) { var dt = (Transform)d; dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale; }
                if (s is Behaviour sb) ((Behaviour)d).enabledFlag = sb.enabledFlag;
                Copier.CopyFields(s, d, map);
            }
            var rt = root.tr;
            if (parent != null) { rt.parentTr = parent; parent.children.Add(rt); }
            if (hasPose) { rt.position = pos; rt.rotation = rot; }
            else { rt.position = srcGo.tr.position; rt.rotation = srcGo.tr.rotation; }
            root.name = srcGo.name + "(Clone)";
            if (root.Effective) Engine.Propagate(root, true);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, selfActive = src.selfActive };
            map[src] = go;
            if (src.tr is RectTransform) { var rt = new RectTransform(); go.comps.Clear(); go.SetTransform(rt); }
            foreach (var c in src.comps)
            {
                Component d;
                if (c is Transform) d = go.tr;
                else { d = (Component)Engine.Create(c.GetType()); d.go = go; go.comps.Add(d); }
                map[c] = d;
                pairs.Add((c, d));
            }
            foreach (var ch in src.tr.children)
            {
                var cg = CloneTree(ch.go, map, pairs);
                cg.tr.parentTr = go.tr;
                go.tr.children.Add(cg.tr);
            }
            return go;
        }
    }

    // Field copying for Instantiate: engine stand-in types copy every instance field; scripts copy their Unity-serialized fields.
    internal static class Copier
    {
        static readonly HashSet<Type> core = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(GameObject) };
        static readonly HashSet<string> engineAssemblies = new HashSet<string> { "UnityEngine", "DOTween", "Zenject", "InControl", "ProCamera2D", "Spine", "I2Loc", "_2dxFX" };
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly Dictionary<Assembly, bool> engineCache = new Dictionary<Assembly, bool>();
        static bool IsEngine(Type t) => engineCache.TryGetValue(t.Assembly, out var e) ? e : engineCache[t.Assembly] = engineAssemblies.Contains(t.Assembly.GetName().Name);

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(object) && !core.Contains(t); t = t.BaseType)
            {
                var engine = IsEngine(t);
                foreach (var f in t.GetFields(Fields))
                {
                    if (f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!engine && !Serialized(f)) continue;
                    f.SetValue(dst, Copy(f.GetValue(src), map, engine));
                }
            }
        }

        internal static bool Serialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && SerializableType(f.FieldType);

        internal static bool SerializableType(Type t)
        {
            // Jagged arrays and nested lists pass this check, though Unity's serializer skips such
            // multilevel containers, so the stub copies and serializes fields that Unity would
            // leave alone.
            if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsAbstract || t.IsInterface || t.IsGenericType || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.IsSerializable || (IsEngine(t) && t.IsValueType);
        }

        static object Copy(object v, Dictionary<object, object> map, bool engine)
        {
            // A null field of a plain serializable class stays null in the copy, whereas Unity's
            // serializer fills such a field with a new instance.
            if (v == null) return null;
            if (v is Object uo) return map.TryGetValue(uo, out var m) ? m : uo;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is Type) return v;
            // Through this map, a plain object referenced by two fields stays shared in the copy,
            // while Unity, short of SerializeReference, gives each field its own copy.
            if (map.TryGetValue(v, out var done)) return done;
            if (v is Array a)
            {
                var et = t.GetElementType();
                var na = Array.CreateInstance(et, a.Length);
                map[v] = na;
                if (!typeof(Delegate).IsAssignableFrom(et))
                    for (var i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map, engine), i);
                return na;
            }
            if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(List<>) || engine && v is IDictionary))
            {
                var n = Activator.CreateInstance(t);
                map[v] = n;
                if (typeof(Delegate).IsAssignableFrom(t.GetGenericArguments()[t.GetGenericArguments().Length - 1])) return n;
                if (v is IDictionary d) foreach (DictionaryEntry e in d) ((IDictionary)n)[Copy(e.Key, map, engine)] = Copy(e.Value, map, engine);
                else foreach (var e in (IList)v) ((IList)n).Add(Copy(e, map, engine));
                return n;
            }
            if (t.IsValueType ? !IsEngine(t) && t.IsSerializable : t.IsSerializable && !t.IsAbstract)
            {
                var n = t.IsValueType ? System.Runtime.CompilerServices.RuntimeHelpers.GetObjectValue(v) : Engine.Create(t);
                map[v] = n;
                CopyFields(v, n, map);
                return n;
            }
            return v;
        }
    }
}
