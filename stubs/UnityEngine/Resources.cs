// Stand-in for the Unity engine (UnityEngine.dll): Resources, TextAsset and JsonUtility.
// Resources.Load finds (1) assets the host registered under a path (prefabs), (2) text files under Resources/
// next to the game assembly (<path>.json or .txt load as a TextAsset named after the file), (3) blank art for
// each path named in Resources/placeholders.txt. Anything else loads as null, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; }
        /// <summary>
        /// This gives the text re-encoded as UTF-8, whereas Unity returns the asset's raw file
        /// bytes, so a binary file read as text will not round-trip here.
        /// </summary>
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
    }

    public class AudioClip : Object { }

    public static class Resources
    {
        static readonly Dictionary<string, Func<Object>> s_builders = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();
        static Dictionary<string, (string kind, string[] slices)> s_placeholders;
        static readonly Dictionary<string, Object[]> s_art = new Dictionary<string, Object[]>();

        /// <summary>Where the text files and placeholders.txt are read from.</summary>
        public static string Root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>Host: registers an in-memory asset (a prefab), built on first load.</summary>
        public static void Register(string path, Func<Object> build) { s_builders[path] = build; s_assets.Remove(path); }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            foreach (var o in Find(path))
            {
                if (type.IsInstanceOfType(o)) return o;
                if (o is GameObject go && typeof(Component).IsAssignableFrom(type)) { var c = go.GetComponent(type); if (c != null) return c; }
            }
            return null;
        }
        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        /// <summary>
        /// For types other than TextAsset, only assets at exactly this path are returned here,
        /// whereas Unity loads every matching asset in the folder or file at the path; only .json
        /// and .txt files under the folder are gathered, sorted by ordinal path.
        /// </summary>
        public static Object[] LoadAll(string path, Type type)
        {
            var list = Find(path).Where(type.IsInstanceOfType).ToList();
            var dir = Path.Combine(Root, path);
            if (typeof(TextAsset).IsAssignableFrom(type) && Directory.Exists(dir))
                foreach (var f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                    if (f.EndsWith(".json") || f.EndsWith(".txt")) list.Add(ReadText(f));
            return list.ToArray();
        }
        /// <summary>
        /// This does nothing in this stub, whereas Unity frees the asset from memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
        /// <summary>
        /// This finishes at once and frees nothing, whereas Unity unloads unreferenced assets
        /// asynchronously.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };

        static IEnumerable<Object> Find(string path)
        {
            if (s_builders.TryGetValue(path, out var build))
            {
                if (!s_assets.TryGetValue(path, out var a) || a == null) s_assets[path] = a = Engine.BuildAsset(build);
                yield return a;
            }
            foreach (var ext in new[] { ".json", ".txt" })
            {
                var f = Path.Combine(Root, path + ext);
                if (File.Exists(f)) yield return ReadText(f);
            }
            foreach (var o in Art(path)) yield return o;
        }

        static TextAsset ReadText(string file) => new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };

        static Object[] Art(string path)
        {
            if (s_placeholders == null) ReadPlaceholders();
            if (!s_placeholders.TryGetValue(path, out var p)) return new Object[0];
            if (s_art.TryGetValue(path, out var made)) return made;
            string leaf = path.Substring(path.LastIndexOf('/') + 1);
            Object[] objs;
            switch (p.kind)
            {
                case "sheet": objs = p.slices.Select(n => (Object)new Sprite { name = n }).ToArray(); break;
                case "controller": objs = new Object[] { new RuntimeAnimatorController { name = leaf } }; break;
                case "audio": objs = new Object[] { new AudioClip { name = leaf } }; break;
                default: objs = new Object[] { new Sprite { name = leaf } }; break;
            }
            foreach (var o in objs) o.m_isAsset = true;
            return s_art[path] = objs;
        }

        /// <summary>
        /// placeholders.txt: one asset a line, "kind path [slice names]"; kinds sprite, sheet, controller, audio.
        /// A slice name may hold a range {a..b}, widened to the digits of a: x_{00..03} is x_00 x_01 x_02 x_03.
        /// </summary>
        static void ReadPlaceholders()
        {
            s_placeholders = new Dictionary<string, (string, string[])>();
            var file = Path.Combine(Root, "placeholders.txt");
            if (!File.Exists(file)) return;
            foreach (var raw in File.ReadAllLines(file))
            {
                var parts = raw.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length < 2 || parts[0].StartsWith("#")) continue;
                s_placeholders[parts[1]] = (parts[0], parts.Skip(2).SelectMany(Expand).ToArray());
            }
        }

        static IEnumerable<string> Expand(string s)
        {
            int a = s.IndexOf('{'), b = s.IndexOf('}');
            if (a < 0 || b < a) { yield return s; yield break; }
            var range = s.Substring(a + 1, b - a - 1).Split("..");
            int from = int.Parse(range[0]), to = int.Parse(range[1]);
            for (int i = from; i <= to; i++)
                foreach (var rest in Expand(s.Substring(b + 1)))
                    yield return s.Substring(0, a) + i.ToString().PadLeft(range[0].Length, '0') + rest;
        }
    }

    /// <summary>Fills public (and [SerializeField]) fields from JSON as Unity does; missing keys keep their value.</summary>
    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            using var doc = JsonDocument.Parse(json);
            return Read(doc.RootElement, type, Activator.CreateInstance(type, true));
        }
        public static void FromJsonOverwrite(string json, object target)
        {
            using var doc = JsonDocument.Parse(json);
            Read(doc.RootElement, target.GetType(), target);
        }

        static object Read(JsonElement e, Type t, object current)
        {
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : current;
            if (t == typeof(bool)) return e.ValueKind == JsonValueKind.True ? true : e.ValueKind == JsonValueKind.False ? false : current;
            if (t.IsPrimitive || t.IsEnum)
            {
                if (e.ValueKind != JsonValueKind.Number) return current;
                var d = e.GetDouble();
                return t.IsEnum ? Enum.ToObject(t, (int)d) : Convert.ChangeType(t == typeof(float) || t == typeof(double) ? d : Math.Truncate(d), t);
            }
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                if (e.ValueKind != JsonValueKind.Array) return current;
                var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = e.EnumerateArray().Select(x => Read(x, et, Default(et))).ToList();
                if (t.IsArray) { var a = Array.CreateInstance(et, items.Count); for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i); return a; }
                var l = (IList)Activator.CreateInstance(t);
                foreach (var x in items) l.Add(x);
                return l;
            }
            if (e.ValueKind != JsonValueKind.Object) return current;
            var obj = current ?? Activator.CreateInstance(t, true);
            foreach (var f in Serialization.Fields(t))
                if (e.TryGetProperty(f.Name, out var v)) f.SetValue(obj, Read(v, f.FieldType, f.GetValue(obj)));
            return obj;
        }

        static object Default(Type t) => t.IsValueType ? Activator.CreateInstance(t) : t == typeof(string) ? null : Activator.CreateInstance(t, true);
    }
}
