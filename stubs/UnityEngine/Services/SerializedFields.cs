// Part of the stand-in for Unity's serializer (Unity engine): which fields Unity serializes, shared by JsonUtility and Resources.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class SerializedFields
    {
        static readonly Dictionary<Type, List<FieldInfo>> cache = new Dictionary<Type, List<FieldInfo>>();

        // Instance fields that are public or [SerializeField], not readonly, not [NonSerialized], from the
        // type and its bases; fields declared by the stand-in's own Object types are engine state and left out.
        internal static List<FieldInfo> Of(Type type)
        {
            lock (cache)
            {
                if (cache.TryGetValue(type, out var list)) return list;
                list = new List<FieldInfo>();
                var names = new HashSet<string>();
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    if (typeof(Object).IsAssignableFrom(t) && t.Assembly == typeof(Object).Assembly) break;
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                        if (names.Add(f.Name)) list.Add(f);
                    }
                }
                cache[type] = list;
                return list;
            }
        }

        // A new instance as Unity's serializer makes one: the parameterless constructor, else no constructor.
        internal static object New(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        }

        internal static bool IsSerializableClass(Type t)
        {
            return !t.IsAbstract && !t.IsInterface && t.IsDefined(typeof(SerializableAttribute), false) && !IsSystem(t)
                && !typeof(System.Collections.IDictionary).IsAssignableFrom(t);
        }

        static bool IsSystem(Type t)
        {
            return t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System."));
        }

        internal static Type ListElement(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        // A value Unity writes as JSON: primitives, enums, strings, the engine's structs, [Serializable]
        // classes and structs, and one-level arrays or lists of those. Object references are not written.
        internal static bool IsData(Type t)
        {
            var e = ListElement(t);
            if (e != null) return ListElement(e) == null && IsData(e);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return false;
            if (t.IsValueType) return t.Assembly == typeof(Object).Assembly || (t.IsDefined(typeof(SerializableAttribute), false) && !IsSystem(t));
            return IsSerializableClass(t);
        }
    }
}
