// Stand-in for the Unity engine (UnityEngine.dll): field copying by Unity's serialization rules, used by Instantiate.
// Serialized: public or [SerializeField] instance fields of serializable types; references into the cloned
// hierarchy are pointed at the matching clone; everything else keeps the value its constructor gave.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serialization
    {
        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly s_engine = typeof(Object).Assembly;

        internal static FieldInfo[] Fields(Type type)
        {
            if (s_fields.TryGetValue(type, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) list.Add(f);
            return s_fields[type] = list.ToArray();
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsNotSerialized || f.IsLiteral) return false;
            if (f.DeclaringType.Assembly == s_engine)
                return !(f.DeclaringType == typeof(Object) || f.DeclaringType == typeof(Component) || f.DeclaringType == typeof(MonoBehaviour)
                         || (f.DeclaringType == typeof(Transform) && (f.Name == "m_parent" || f.Name == "m_children")));
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return IsSerializableType(f.FieldType);
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsArray) return IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Assembly == s_engine) return true;
            return t.IsSerializable && !t.IsGenericType;
        }

        /// <summary>As Unity's serializer gives a new component: null serialized strings, arrays, lists and
        /// serializable classes become empty ones (references to Unity objects stay null).</summary>
        internal static void InitDefaults(object target)
        {
            foreach (var f in Fields(target.GetType()))
            {
                if (f.GetValue(target) != null) continue;
                var t = f.FieldType;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                    f.SetValue(target, Activator.CreateInstance(t));
            }
        }

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (var f in Fields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Events.UnityEventBase ev: return ev.CloneFor(map);
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                    return na;
                case IList l when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l) nl.Add(CopyValue(e, map));
                    return nl;
            }
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum) return v;
            if (t.IsValueType && t.Assembly == s_engine) return v;
            var copy = t.IsValueType ? v : Activator.CreateInstance(t, true);
            // Nested serializable classes are copied to any depth here. Unity's serializer stops
            // at a depth of 10 levels.
            foreach (var f in Fields(t)) f.SetValue(copy, CopyValue(f.GetValue(v), map));
            return copy;
        }
    }
}
