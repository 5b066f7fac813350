// Stand-in for Unity's JsonUtility: public and [SerializeField] fields, arrays, List<T>, nested [Serializable] types, Vector2/3 as {"x":..}, enums as ints.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    /// <summary>Writes and reads what Unity's serializer keeps; as in Unity a null string, array, list or
    /// nested object is written empty, and fields missing from the text keep their values.</summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var sb = new StringBuilder();
            WriteObject(sb, obj, obj.GetType(), prettyPrint, 0);
            return sb.ToString();
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            object target = Activator.CreateInstance(type, true);
            if (new Reader(json).ReadValue() is Dictionary<string, object> fields) Fill(target, type, fields);
            else throw new ArgumentException("JSON parse error: the root is not an object.");
            return target;
        }

        // ---- what Unity serializes ----
        static IEnumerable<FieldInfo> Fields(Type t)
        {
            var chain = new List<Type>();
            for (Type k = t; k != null && k != typeof(object) && k != typeof(MonoBehaviour) && k != typeof(Object) && k != typeof(ValueType); k = k.BaseType) chain.Insert(0, k);
            foreach (Type k in chain)
                foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) && Serializable(f.FieldType))
                        yield return f;
        }
        static bool IsUnityValue(Type t) => t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Vector4) || t == typeof(Color) || t == typeof(Quaternion) || t == typeof(Rect) || t == typeof(Bounds);
        static Type ElementType(Type t) =>
            t.IsArray && t.GetArrayRank() == 1 ? t.GetElementType() :
            t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || IsUnityValue(t)) return true;
            // Fields whose type derives from Object are left out of the text here, while Unity's
            // ToJson writes such references as an instance ID.
            if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)) return false;
            Type e = ElementType(t);
            if (e != null) return ElementType(e) == null && Serializable(e);
            if (t.IsArray || t.IsGenericType || t.IsAbstract || t.IsInterface) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        // ---- writing ----
        static void WriteObject(StringBuilder sb, object obj, Type type, bool pretty, int depth)
        {
            sb.Append('{');
            bool first = true;
            IEnumerable<(string name, Type type, object value)> members = IsUnityValue(type)
                ? type.GetFields(BindingFlags.Instance | BindingFlags.Public).Select(f => (f.Name, f.FieldType, f.GetValue(obj)))
                : Fields(type).Select(f => (f.Name, f.FieldType, f.GetValue(obj)));
            foreach (var m in members)
            {
                if (!first) sb.Append(',');
                first = false;
                if (pretty) sb.Append('\n').Append(' ', (depth + 1) * 4);
                WriteString(sb, m.name);
                sb.Append(pretty ? ": " : ":");
                WriteValue(sb, m.value, m.type, pretty, depth + 1);
            }
            if (pretty && !first) sb.Append('\n').Append(' ', depth * 4);
            sb.Append('}');
        }
        static void WriteValue(StringBuilder sb, object v, Type t, bool pretty, int depth)
        {
            if (t == typeof(string)) { WriteString(sb, (string)v ?? ""); return; }
            if (t == typeof(bool)) { sb.Append((bool)v ? "true" : "false"); return; }
            if (t.IsEnum) { sb.Append(Convert.ToInt64(v).ToString(CultureInfo.InvariantCulture)); return; }
            if (t == typeof(float)) { WriteNumber(sb, (float)v, ((float)v).ToString("R", CultureInfo.InvariantCulture)); return; }
            if (t == typeof(double)) { WriteNumber(sb, (double)v, ((double)v).ToString("R", CultureInfo.InvariantCulture)); return; }
            if (t == typeof(char)) { sb.Append((int)(char)v); return; }
            if (t.IsPrimitive || t == typeof(decimal)) { sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture)); return; }
            Type e = ElementType(t);
            if (e != null)
            {
                sb.Append('[');
                int i = 0;
                if (v != null)
                    foreach (object item in (IEnumerable)v)
                    {
                        if (i++ > 0) sb.Append(',');
                        if (pretty) sb.Append('\n').Append(' ', (depth + 1) * 4);
                        WriteValue(sb, item, e, pretty, depth + 1);
                    }
                if (pretty && i > 0) sb.Append('\n').Append(' ', depth * 4);
                sb.Append(']');
                return;
            }
            // A null nested object is written as a new default instance, with no limit on how deep
            // this goes, while Unity's serializer stops nesting at a fixed depth.
            WriteObject(sb, v ?? Activator.CreateInstance(t, true), t, pretty, depth);
        }
        static void WriteNumber(StringBuilder sb, double d, string text) =>
            sb.Append(double.IsPositiveInfinity(d) ? "Infinity" : double.IsNegativeInfinity(d) ? "-Infinity" : double.IsNaN(d) ? "NaN" : text);
        static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4")); else sb.Append(c);
                        break;
                }
            sb.Append('"');
        }

        // ---- reading: parse to dictionaries, lists, strings, doubles and bools, then fill the fields ----
        static void Fill(object target, Type type, Dictionary<string, object> json)
        {
            IEnumerable<FieldInfo> fields = IsUnityValue(type) ? type.GetFields(BindingFlags.Instance | BindingFlags.Public) : Fields(type);
            foreach (FieldInfo f in fields)
                if (json.TryGetValue(f.Name, out object raw) && ConvertValue(raw, f.FieldType, f.GetValue(target), out object value))
                    f.SetValue(target, value);
        }
        static bool ConvertValue(object raw, Type t, object current, out object value)
        {
            value = null;
            try
            {
                if (t == typeof(string)) { if (raw is string s) { value = s; return true; } return false; }
                if (t == typeof(bool)) { if (raw is bool b) { value = b; return true; } if (raw is double n) { value = n != 0; return true; } return false; }
                if (t.IsEnum) { if (raw is double n) { value = Enum.ToObject(t, (long)n); return true; } return false; }
                if (t.IsPrimitive || t == typeof(decimal))
                {
                    if (raw is bool b) raw = b ? 1.0 : 0.0;
                    if (!(raw is double n)) return false;
                    value = t == typeof(double) ? (object)n : t == typeof(float) ? (float)n : t == typeof(char) ? (char)(int)n : System.Convert.ChangeType(n, t, CultureInfo.InvariantCulture);
                    return true;
                }
                Type e = ElementType(t);
                if (e != null)
                {
                    if (!(raw is List<object> items)) return false;
                    var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(e));
                    foreach (object item in items) list.Add(ConvertValue(item, e, null, out object v) ? v : (e.IsValueType ? Activator.CreateInstance(e) : null));
                    if (t.IsArray) { Array a = Array.CreateInstance(e, list.Count); list.CopyTo(a, 0); value = a; }
                    else value = list;
                    return true;
                }
                if (!(raw is Dictionary<string, object> fields)) return false;
                object target = current ?? Activator.CreateInstance(t, true);
                Fill(target, t, fields);
                value = target;
                return true;
            }
            catch (OverflowException) { return false; }
        }

        sealed class Reader
        {
            readonly string s;
            int i;
            public Reader(string text) { s = text; }
            void Skip() { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }
            Exception Error() => new ArgumentException($"JSON parse error at character {i}.");
            public object ReadValue()
            {
                Skip();
                if (i >= s.Length) throw Error();
                char c = s[i];
                if (c == '{')
                {
                    i++;
                    var d = new Dictionary<string, object>();
                    Skip();
                    if (i < s.Length && s[i] == '}') { i++; return d; }
                    while (true)
                    {
                        Skip();
                        if (i >= s.Length || s[i] != '"') throw Error();
                        string key = ReadString();
                        Skip();
                        if (i >= s.Length || s[i] != ':') throw Error();
                        i++;
                        d[key] = ReadValue();
                        Skip();
                        if (i < s.Length && s[i] == ',') { i++; continue; }
                        if (i < s.Length && s[i] == '}') { i++; return d; }
                        throw Error();
                    }
                }
                if (c == '[')
                {
                    i++;
                    var l = new List<object>();
                    Skip();
                    if (i < s.Length && s[i] == ']') { i++; return l; }
                    while (true)
                    {
                        l.Add(ReadValue());
                        Skip();
                        if (i < s.Length && s[i] == ',') { i++; continue; }
                        if (i < s.Length && s[i] == ']') { i++; return l; }
                        throw Error();
                    }
                }
                if (c == '"') return ReadString();
                if (Word("true")) return true;
                if (Word("false")) return false;
                if (Word("null")) return null;
                if (Word("Infinity")) return double.PositiveInfinity;
                if (Word("-Infinity")) return double.NegativeInfinity;
                if (Word("NaN")) return double.NaN;
                int start = i;
                while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0) i++;
                if (start == i || !double.TryParse(s.AsSpan(start, i - start), NumberStyles.Float, CultureInfo.InvariantCulture, out double n)) throw Error();
                return n;
            }
            bool Word(string w)
            {
                if (string.CompareOrdinal(s, i, w, 0, w.Length) != 0) return false;
                i += w.Length;
                return true;
            }
            string ReadString()
            {
                var sb = new StringBuilder();
                i++;
                while (i < s.Length && s[i] != '"')
                {
                    char c = s[i++];
                    if (c != '\\') { sb.Append(c); continue; }
                    if (i >= s.Length) throw Error();
                    char esc = s[i++];
                    switch (esc)
                    {
                        case 'n': sb.Append('\n'); break;
                        case 'r': sb.Append('\r'); break;
                        case 't': sb.Append('\t'); break;
                        case 'b': sb.Append('\b'); break;
                        case 'f': sb.Append('\f'); break;
                        case 'u': sb.Append((char)int.Parse(s.AsSpan(i, 4), NumberStyles.HexNumber)); i += 4; break;
                        default: sb.Append(esc); break;
                    }
                }
                if (i >= s.Length) throw Error();
                i++;
                return sb.ToString();
            }
        }
    }
}
