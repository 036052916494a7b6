// Stands in for the Unity engine (part: JsonUtility, with the engine's field rules).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private const int MaxDepth = 10;


        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            Type t = obj.GetType();
            if (t.IsPrimitive || t.IsEnum || obj is string || obj is IList) return "{}";
            StringBuilder sb = new StringBuilder();
            WriteObject(sb, obj, prettyPrint, 0);
            return sb.ToString();
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrWhiteSpace(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            using (JsonDocument doc = Parse(json))
            {
                object target = Activator.CreateInstance(type, true);
                ReadInto(target, doc.RootElement, 0);
                return target;
            }
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null) throw new ArgumentNullException("objectToOverwrite");
            if (string.IsNullOrWhiteSpace(json)) return;
            using (JsonDocument doc = Parse(json)) ReadInto(objectToOverwrite, doc.RootElement, 0);
        }

        private static JsonDocument Parse(string json)
        {
            JsonDocument doc;
            try { doc = JsonDocument.Parse(json); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
            if (doc.RootElement.ValueKind != JsonValueKind.Object)
            {
                doc.Dispose();
                throw new ArgumentException("JSON must represent an object type.");
            }
            return doc;
        }

        // The engine's rules: public or [SerializeField], not static/readonly/[NonSerialized], of a serializable type.
        private static List<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
            var result = new List<FieldInfo>();
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType, true))
                        result.Add(f);
            return result;
        }

        private static bool IsSerializable(Type t, bool allowCollection)
        {
            if ((t.IsPrimitive && t != typeof(IntPtr) && t != typeof(UIntPtr)) || t == typeof(string) || t.IsEnum) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            Type elem = ElementType(t);
            if (elem != null) return allowCollection && IsSerializable(elem, false);
            return IsSerializableCompound(t);
        }

        internal static bool IsSerializableCompound(Type t)
        {
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericTypeDefinition
                && !typeof(Delegate).IsAssignableFrom(t) && (t.Namespace == null || !t.Namespace.StartsWith("System", StringComparison.Ordinal));
        }

        private static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        // ---- writing ----

        private static void WriteObject(StringBuilder sb, object obj, bool pretty, int depth)
        {
            List<FieldInfo> fields = Fields(obj.GetType());
            if (fields.Count == 0) { sb.Append("{}"); return; }
            sb.Append('{');
            for (int i = 0; i < fields.Count; i++)
            {
                if (i > 0) sb.Append(',');
                NewLine(sb, pretty, depth + 1);
                WriteString(sb, fields[i].Name);
                sb.Append(pretty ? ": " : ":");
                WriteValue(sb, fields[i].GetValue(obj), fields[i].FieldType, pretty, depth + 1);
            }
            NewLine(sb, pretty, depth);
            sb.Append('}');
        }

        private static void WriteValue(StringBuilder sb, object v, Type type, bool pretty, int depth)
        {
            if (type == typeof(string)) { WriteString(sb, (string)v ?? ""); return; }
            if (type == typeof(bool)) { sb.Append((bool)v ? "true" : "false"); return; }
            if (type.IsEnum) { sb.Append(Convert.ToInt64(v).ToString(CultureInfo.InvariantCulture)); return; }
            if (type == typeof(float) || type == typeof(double))
            {
                string s = type == typeof(float) ? ((float)v).ToString("R", CultureInfo.InvariantCulture) : ((double)v).ToString("R", CultureInfo.InvariantCulture);
                if (s.IndexOfAny(new[] { '.', 'E', 'e', 'N', 'I' }) < 0) s += ".0";
                sb.Append(s);
                return;
            }
            if (type == typeof(char)) { sb.Append(((int)(char)v).ToString(CultureInfo.InvariantCulture)); return; }
            if (type.IsPrimitive) { sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture)); return; }
            if (typeof(Object).IsAssignableFrom(type))
            {
                // The id written here is the object's runtime hash code rather than an engine
                // instance ID as in Unity, so it is not guaranteed unique across live objects; a
                // null or destroyed reference still writes 0.
                int id = Object.IsNull((Object)v) ? 0 : System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(v);
                sb.Append("{\"instanceID\":").Append(id.ToString(CultureInfo.InvariantCulture)).Append('}');
                return;
            }
            Type elem = ElementType(type);
            if (elem != null)
            {
                IList list = (IList)v;
                if (list == null || list.Count == 0) { sb.Append("[]"); return; }
                sb.Append('[');
                for (int i = 0; i < list.Count; i++)
                {
                    if (i > 0) sb.Append(',');
                    NewLine(sb, pretty, depth + 1);
                    WriteValue(sb, list[i], elem, pretty, depth + 1);
                }
                NewLine(sb, pretty, depth);
                sb.Append(']');
                return;
            }
            if (v == null)
            {
                if (depth > MaxDepth || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) { sb.Append("{}"); return; }
                v = Activator.CreateInstance(type, true);
            }
            if (depth > MaxDepth) { sb.Append("{}"); return; }
            // Fields are taken from the value's runtime type, both here and in ReadInto, so a
            // derived instance held in a base-typed field writes and reads its extra fields too;
            // Unity serializes such a field by its declared type.
            WriteObject(sb, v, pretty, depth);
        }

        private static void NewLine(StringBuilder sb, bool pretty, int depth)
        {
            if (!pretty) return;
            sb.Append('\n').Append(' ', depth * 4);
        }

        private static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < 0x20) sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }

        // ---- reading (lenient: a value of the wrong kind leaves the field as it was) ----

        private static void ReadInto(object target, JsonElement obj, int depth)
        {
            if (obj.ValueKind != JsonValueKind.Object || depth > MaxDepth) return;
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                JsonElement el;
                if (obj.TryGetProperty(f.Name, out el)) f.SetValue(target, ReadValue(el, f.FieldType, f.GetValue(target), depth + 1));
            }
        }

        private static object ReadValue(JsonElement el, Type type, object existing, int depth)
        {
            try
            {
                if (type == typeof(string)) return el.ValueKind == JsonValueKind.String ? el.GetString() : existing;
                if (type == typeof(bool))
                {
                    if (el.ValueKind == JsonValueKind.True || el.ValueKind == JsonValueKind.False) return el.GetBoolean();
                    if (el.ValueKind == JsonValueKind.Number) return el.GetDouble() != 0;
                    return existing;
                }
                if (type.IsEnum || type.IsPrimitive)
                {
                    if (el.ValueKind != JsonValueKind.Number) return existing;
                    Type target = type.IsEnum ? Enum.GetUnderlyingType(type) : type;
                    object num;
                    if (target == typeof(float)) num = (float)el.GetDouble();
                    else if (target == typeof(double)) num = el.GetDouble();
                    else if (target == typeof(ulong)) num = el.GetUInt64();
                    else
                    {
                        long l;
                        if (!el.TryGetInt64(out l)) l = (long)el.GetDouble();
                        num = target == typeof(char) ? (object)(char)l : Convert.ChangeType(l, target, CultureInfo.InvariantCulture);
                    }
                    return type.IsEnum ? Enum.ToObject(type, num) : num;
                }
                if (typeof(Object).IsAssignableFrom(type)) return existing;
                Type elem = ElementType(type);
                if (elem != null)
                {
                    if (el.ValueKind != JsonValueKind.Array) return existing;
                    var items = new List<object>();
                    foreach (JsonElement e in el.EnumerateArray()) items.Add(ReadValue(e, elem, NewElement(elem), depth + 1));
                    if (type.IsArray)
                    {
                        Array a = Array.CreateInstance(elem, items.Count);
                        for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                        return a;
                    }
                    IList list = (IList)Activator.CreateInstance(type);
                    foreach (object o in items) list.Add(o);
                    return list;
                }
                if (el.ValueKind != JsonValueKind.Object) return existing;
                object value = existing ?? Activator.CreateInstance(type, true);
                ReadInto(value, el, depth);
                return value;
            }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is InvalidCastException)
            {
                return existing;
            }
        }

        private static object NewElement(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            if (t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return null;
            return Activator.CreateInstance(t, true);
        }
    }
}
