// Stand-in for UnityEngine's JsonUtility (real): JSON over Unity-serialized fields (public or [SerializeField]), lists, arrays, enums as numbers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>
        /// Only compact output is written, since Unity's ToJson(object, bool prettyPrint) overload
        /// has no counterpart in this stub.
        /// </summary>
        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            var sb = new StringBuilder();
            WriteObject(sb, obj, obj.GetType(), 0);
            return sb.ToString();
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException($"Cannot deserialize JSON to new instances of type '{type.Name}.'");
            var o = Engine.Create(type);
            Overwrite(json, o);
            return o;
        }

        /// <summary>
        /// Filling an existing object is private here, while Unity exposes it as FromJsonOverwrite,
        /// which also accepts MonoBehaviour and ScriptableObject targets.
        /// </summary>
        static void Overwrite(string json, object target)
        {
            JsonDocument doc;
            try { doc = JsonDocument.Parse(json); }
            catch (JsonException) { throw new ArgumentException("JSON parse error: Invalid value."); }
            using (doc)
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                ReadFields(doc.RootElement, target);
            }
        }

        static IEnumerable<FieldInfo> FieldsOf(Type type)
        {
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType) chain.Insert(0, t);
            // Copier.Serialized lets jagged arrays and nested lists through, which Unity's
            // JsonUtility neither writes nor reads.
            return chain.SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)).Where(Copier.Serialized);
        }

        static void ReadFields(JsonElement e, object target)
        {
            foreach (var f in FieldsOf(target.GetType()))
                if (e.TryGetProperty(f.Name, out var p) && TryRead(p, f.FieldType, f.GetValue(target), out var v)) f.SetValue(target, v);
        }

        static bool TryRead(JsonElement e, Type t, object existing, out object value)
        {
            value = null;
            switch (e.ValueKind)
            {
                case JsonValueKind.Number when t.IsEnum:
                    value = Enum.ToObject(t, e.TryGetInt64(out var l) ? l : (long)e.GetDouble()); return true;
                case JsonValueKind.Number when t.IsPrimitive && t != typeof(bool) && t != typeof(char):
                    value = Convert.ChangeType(t == typeof(float) || t == typeof(double) ? e.GetDouble() : e.TryGetInt64(out var n) ? n : (object)Math.Truncate(e.GetDouble()), t, Inv); return true;
                case JsonValueKind.True when t == typeof(bool): value = true; return true;
                case JsonValueKind.False when t == typeof(bool): value = false; return true;
                case JsonValueKind.String when t == typeof(string): value = e.GetString(); return true;
                case JsonValueKind.Array when t.IsArray:
                    {
                        var items = ReadItems(e, t.GetElementType());
                        var a = Array.CreateInstance(t.GetElementType(), items.Count);
                        for (var i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                        value = a; return true;
                    }
                case JsonValueKind.Array when t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>):
                    {
                        var list = (IList)Activator.CreateInstance(t);
                        foreach (var item in ReadItems(e, t.GetGenericArguments()[0])) list.Add(item);
                        value = list; return true;
                    }
                case JsonValueKind.Object when !typeof(Object).IsAssignableFrom(t) && !t.IsPrimitive && t != typeof(string):
                    value = existing ?? Engine.Create(t);
                    ReadFields(e, value);
                    return true;
            }
            return false;
        }

        static List<object> ReadItems(JsonElement e, Type et)
        {
            var r = new List<object>();
            foreach (var item in e.EnumerateArray())
                r.Add(TryRead(item, et, null, out var v) ? v : et.IsValueType ? Activator.CreateInstance(et) : et == typeof(string) ? "" : null);
            return r;
        }

        static void WriteObject(StringBuilder sb, object o, Type t, int depth)
        {
            if (o == null && depth <= 10 && !t.IsAbstract) o = Engine.Create(t);
            sb.Append('{');
            var first = true;
            if (o != null && depth <= 10)
                foreach (var f in FieldsOf(t))
                {
                    if (!first) sb.Append(',');
                    first = false;
                    Str(sb, f.Name);
                    sb.Append(':');
                    WriteValue(sb, f.GetValue(o), f.FieldType, depth + 1);
                }
            sb.Append('}');
        }

        static void WriteValue(StringBuilder sb, object v, Type t, int depth)
        {
            if (t == typeof(string)) Str(sb, (string)v ?? "");
            else if (t == typeof(bool)) sb.Append((bool)v ? "true" : "false");
            else if (t.IsEnum) sb.Append(Convert.ToInt64(v, Inv).ToString(Inv));
            else if (t == typeof(float)) sb.Append(((float)v).ToString("R", Inv));
            else if (t == typeof(double)) sb.Append(((double)v).ToString("R", Inv));
            else if (t.IsPrimitive) sb.Append(Convert.ToString(v, Inv));
            else if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                sb.Append('[');
                var first = true;
                if (v != null)
                    foreach (var item in (IEnumerable)v)
                    {
                        if (!first) sb.Append(',');
                        first = false;
                        WriteValue(sb, item, et, depth + 1);
                    }
                sb.Append(']');
            }
            else WriteObject(sb, v, t, depth);
        }

        static void Str(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (var c in s)
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default: if (c < 0x20) sb.Append("\\u").Append(((int)c).ToString("x4")); else sb.Append(c); break;
                }
            sb.Append('"');
        }
    }
}
