// Stand-in for the copy that Unity's Object.Instantiate makes (Unity engine): the hierarchy, its
// components and their serialized field values, references inside the copy remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        /// <summary>
        /// Nested [Serializable] objects this deep come out null here; Unity's own limit is ten
        /// levels.
        /// </summary>
        const int MaxDepth = 7;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly stubs = typeof(Object).Assembly;

        internal static Object Clone(Object original, Transform parent, bool worldStays, bool hasPose, Vector3 position, Quaternion rotation)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject;
            if (source == null && original is Component component)
                source = component.gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            if (source == null)
                return CloneAsset(original, map);

            Vector3 worldPosition = source.transform.position;
            Quaternion worldRotation = source.transform.rotation;
            GameObject copy = CopyTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, map, 0);
            copy.name = source.name + "(Clone)";
            Transform t = copy.transform;
            if (parent != null)
            {
                t.SetParentRaw(parent);
                if (worldStays)
                {
                    t.position = worldPosition;
                    t.rotation = worldRotation;
                }
            }
            if (hasPose)
            {
                t.position = position;
                t.rotation = rotation;
            }
            copy.EnterScene();
            return map[original];
        }

        static Object CloneAsset(Object original, Dictionary<Object, Object> map)
        {
            Object copy;
            if (original is ScriptableObject)
            {
                copy = ScriptableObject.CreateInstance(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map, 0);
            }
            else
            {
                // Other assets get a member-wise copy with only their top-level array fields
                // duplicated, so lists and referenced objects stay shared with the original,
                // whereas Unity duplicates the asset's data.
                copy = original.ShallowCopy();
                for (Type t = original.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(copy) is Array array)
                            f.SetValue(copy, array.Clone());
            }
            copy.name = original.name + "(Clone)";
            return copy;
        }

        // The objects and components, out of the scene (a template root), with no messages.
        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, true);
            copy.activeSelfValue = source.activeSelfValue;
            copy.tag = source.tag;
            map[source] = copy;
            foreach (Component c in source.components)
            {
                if (c is Transform t)
                {
                    if (t is RectTransform)
                        copy.ReplaceTransform(new RectTransform());
                    copy.transform.CopyFrom(t);
                    map[t] = copy.transform;
                    continue;
                }
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b)
                    ((Behaviour)nc).enabledValue = b.enabledValue;
                copy.Attach(nc);
                map[c] = nc;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.SetParentRaw(copy.transform);
                childCopy.isTemplate = false;
            }
            return copy;
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in CopiedFields(source.GetType()))
                f.SetValue(target, CopyValue(f.GetValue(source), f.FieldType, map, depth));
        }

        static bool IsCore(Type t)
        {
            return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || typeof(Transform).IsAssignableFrom(t);
        }

        // What Unity serializes (SerializedFields), and all the fields of the stand-ins' own types, whose
        // state Unity keeps natively (not readonly, not [NonSerialized]): those of a type Unity can copy.
        static FieldInfo[] CopiedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] cached))
                return cached;
            List<FieldInfo> list = SerializedFields.Of(type).FindAll(f => Serializable(f.FieldType));
            for (Type t = type; t != null && !IsCore(t); t = t.BaseType)
                if (t.Assembly == stubs)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && Serializable(f.FieldType) && !list.Contains(f))
                            list.Add(f);
            return fieldCache[type] = list.ToArray();
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer)
                return false;
            // Any struct counts here; Unity copies a custom struct field only when its type has
            // [Serializable], otherwise the copy keeps its initial value.
            if (t.IsValueType)
                return true;
            if (t.IsArray)
                return t.GetArrayRank() == 1 && Element(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return Element(t.GetGenericArguments()[0]);
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
                && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        static bool Element(Type t)
        {
            return !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && Serializable(t);
        }

        // A copy as Unity's serialization makes it: Object references remapped into the copy, new
        // arrays, lists and [Serializable] objects; a null string, array, list or [Serializable]
        // object comes out empty, as Unity never keeps those null.
        static object CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (value is Object o)
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value == null && (typeof(Object).IsAssignableFrom(type) || type.IsValueType))
                return null;
            if (type == typeof(string) || value is string || (value != null && value.GetType().IsValueType))
                return value ?? "";
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                Array array = value as Array;
                Array copy = Array.CreateInstance(element, array == null ? 0 : array.Length);
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), element, map, depth), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = type.GetGenericArguments()[0];
                IList copy = (IList)Activator.CreateInstance(value == null ? type : value.GetType());
                if (value != null)
                    foreach (object item in (IList)value)
                        copy.Add(CopyValue(item, element, map, depth));
                return copy;
            }
            if (depth >= MaxDepth)
                return null;
            object source = value ?? SerializedFields.New(type);
            // The copy keeps the value's runtime type; Unity's plain serialization rebuilds a
            // field by its declared type, so a derived object there comes back as the base type.
            object plain = SerializedFields.New(source.GetType());
            CopyFields(source, plain, map, depth + 1);
            return plain;
        }
    }
}
