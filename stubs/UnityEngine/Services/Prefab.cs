// Part of the stand-in for UnityEngine.Resources (Unity engine): a prefab template built from its JSON spec, and the inspector-reference fill.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    internal sealed class Prefab
    {
        /// <summary>
        /// Filling of nested [Serializable] classes stops at this depth. Unity's serializer goes to
        /// a depth of 10.
        /// </summary>
        const int MaxDepth = 4;
        readonly GameObject root;
        readonly HashSet<(object, string)> given = new HashSet<(object, string)>();

        internal Prefab(GameObject root)
        {
            this.root = root;
        }

        // The template: kept out of the scene, its objects carry the components named, the spec's fields,
        // then every serialized field still null is filled.
        internal static GameObject Build(string name, List<Type> kinds, JObject spec)
        {
            var prefab = new Prefab(NewObject(name, null));
            prefab.Apply(prefab.root, kinds, spec);
            foreach (var c in prefab.root.GetComponentsInChildren<Component>(true))
                prefab.Fill(c, c.gameObject, 0);
            if (spec != null && spec["$active"] is JValue active && active.Type == JTokenType.Boolean && !(bool)active)
                prefab.root.SetActive(false);
            return prefab.root;
        }

        // The component of that type on the object, added when missing (null for an abstract type).
        internal static object Part(GameObject go, Type type)
        {
            if (type == typeof(GameObject)) return go;
            var c = go.GetComponent(type);
            if (c == null && !type.IsAbstract)
                c = go.AddComponent(type);
            return c;
        }

        // A template root, or a child of one; with a RectTransform, as the game's prefabs are mostly UI.
        static GameObject NewObject(string name, GameObject parent)
        {
            var go = new GameObject(name, parent == null);
            // Every object of a template gets a RectTransform here. In Unity, an object that is
            // not UI has a plain Transform.
            go.AddComponent(typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent.transform, false);
            return go;
        }

        // The object at that relative path, intermediate objects created.
        static GameObject At(GameObject from, string path)
        {
            var go = from;
            foreach (var part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                var t = go.transform.Find(part);
                go = t != null ? t.gameObject : NewObject(part, go);
            }
            return go;
        }

        void Apply(GameObject go, List<Type> kinds, JObject spec)
        {
            var parts = new List<object>();
            if (kinds != null)
                foreach (var t in kinds)
                    if (typeof(Component).IsAssignableFrom(t) && Part(go, t) is Component c && c != null) parts.Add(c);
            if (spec == null) return;
            if (spec["$children"] is JObject children)
                foreach (var p in children.Properties())
                {
                    var o = p.Value as JObject;
                    var child = At(go, p.Name);
                    Apply(child, o != null && o["$type"] != null ? Resources.TypesOf(o["$type"], typeof(Component)) : null, o);
                    if (o != null && o["$active"] is JValue a && a.Type == JTokenType.Boolean && !(bool)a) child.SetActive(false);
                }
            foreach (var p in spec.Properties())
                if (!p.Name.StartsWith("$") && !Set(parts, p.Name, p.Value, go))
                    Debug.LogWarning("Resources: no field " + p.Name + " on " + go.name);
        }

        bool Set(List<object> parts, string name, JToken token, GameObject go)
        {
            foreach (var c in parts)
            {
                var type = c.GetType();
                MemberInfo m = SerializedFields.Of(type).Find(f => f.Name == name)
                    ?? (MemberInfo)type.GetField(name) ?? Array.Find(type.GetProperties(), x => x.Name == name && x.CanWrite);
                if (m is FieldInfo f)
                    f.SetValue(c, Value(f.FieldType, token, name, go));
                else if (m is PropertyInfo p)
                    p.SetValue(c, Value(p.PropertyType, token, name, go));
                else
                    continue;
                given.Add((c, name));
                return true;
            }
            return false;
        }

        object Value(Type t, JToken token, string name, GameObject owner)
        {
            if (token.Type == JTokenType.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)) return Ref(t, token, name, owner);
            var e = SerializedFields.ListElement(t);
            if (e != null && typeof(Object).IsAssignableFrom(e) && token is JArray a)
            {
                var items = Array.CreateInstance(e, a.Count);
                for (int i = 0; i < a.Count; i++) items.SetValue(Value(e, a[i], name + "_" + i, owner), i);
                if (t.IsArray) return items;
                var list = (IList)Activator.CreateInstance(t);
                foreach (var x in items) list.Add(x);
                return list;
            }
            if (typeof(Object).IsAssignableFrom(t)) return token.Type == JTokenType.String ? Resources.Load((string)token, t) : null;
            return token.ToObject(t, JsonUtility.Serializer);
        }

        // A spec object: a child named after the field; "@Rel/Path": the object at that path in the prefab;
        // another string: the Resources asset at that path.
        object Ref(Type t, JToken token, string name, GameObject owner)
        {
            if (token is JObject o)
            {
                var child = At(owner, name);
                var kinds = o["$type"] != null ? Resources.TypesOf(o["$type"], typeof(Component)) : null;
                Apply(child, kinds ?? (t == typeof(GameObject) ? null : new List<Type> { t }), o);
                if (o["$active"] is JValue a && a.Type == JTokenType.Boolean && !(bool)a) child.SetActive(false);
                return Part(child, t);
            }
            if (token.Type != JTokenType.String) return null;
            var s = (string)token;
            return s.StartsWith("@") ? Part(At(root, s.Substring(1)), t) : Resources.Load(s, t);
        }

        // Every serialized field still null: a component gets a child named after the field carrying it,
        // a GameObject an empty child, art a blank placeholder, a string "", a list an empty one, a
        // [Serializable] class a new instance; recursive to a depth of 4.
        internal void Fill(object target, GameObject owner, int depth)
        {
            foreach (var f in SerializedFields.Of(target.GetType()))
            {
                if (f.IsDefined(typeof(HideInInspector), false) || given.Contains((target, f.Name))) continue;
                var v = f.GetValue(target);
                if (v == null || (v is Object o && o == null))
                {
                    // Unity leaves an unassigned reference field null and gives a value only to
                    // strings, lists, arrays and [Serializable] classes. Here a missing component,
                    // GameObject, ScriptableObject or art reference is also made.
                    v = Make(f.FieldType, f.Name, owner, depth);
                    if (v != null) f.SetValue(target, v);
                }
                else if (depth < MaxDepth && !(v is Object) && !v.GetType().IsValueType)
                {
                    if (v is IList list)
                    {
                        foreach (var item in list)
                            if (item != null && SerializedFields.IsSerializableClass(item.GetType()) && !item.GetType().IsValueType)
                                Fill(item, owner, depth + 1);
                    }
                    else if (SerializedFields.IsSerializableClass(v.GetType()))
                        Fill(v, owner, depth + 1);
                }
            }
        }

        object Make(Type t, string name, GameObject owner, int depth)
        {
            if (t == typeof(GameObject)) return owner == null ? null : At(owner, name);
            if (typeof(Component).IsAssignableFrom(t))
            {
                if (owner == null || depth >= MaxDepth || t.IsAbstract) return null;
                var child = At(owner, name);
                var c = Part(child, t);
                if (c != null) Fill(c, child, depth + 1);
                return c;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(t))
            {
                if (t.IsAbstract) return null;
                var so = ScriptableObject.CreateInstance(t);
                so.name = name;
                return so;
            }
            if (typeof(Object).IsAssignableFrom(t)) return Resources.Placeholder(t, name);
            if (t == typeof(string)) return "";
            if (t.IsArray) return t.GetArrayRank() == 1 ? Array.CreateInstance(t.GetElementType(), 0) : null;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            if (!SerializedFields.IsSerializableClass(t) || t.IsValueType) return null;
            var v = SerializedFields.New(t);
            if (depth < MaxDepth) Fill(v, owner, depth + 1);
            return v;
        }
    }
}
