// Stand-in for UnityEngine.Resources (Unity engine), written from the game's calls: TextAssets, ScriptableObjects, prefab templates and art placeholders from the Resources folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        // GAME_RESOURCES when set, else the Resources folder beside the build output.
        static string Folder
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("GAME_RESOURCES");
                return string.IsNullOrEmpty(dir) ? Path.Combine(AppContext.BaseDirectory, "Resources") : dir;
            }
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is unloaded, and the operation is already done when returned. Unity unloads
            // unreferenced assets in the background.
            return new AsyncOperation { progress = 1f, isDone = true };
        }

        internal static Object Load(string path, Type type)
        {
            var asked = Key(path, type);
            if (cache.TryGetValue(asked, out var known) && known != null)
                return known is GameObject go ? Part(go, type) : known;
            var file = Path.Combine(Folder, path);
            var json = File.Exists(file + ".json") ? File.ReadAllText(file + ".json") : null;
            var text = json ?? (File.Exists(file + ".txt") ? File.ReadAllText(file + ".txt") : null);
            var spec = Spec(json);
            var name = path.Substring(path.LastIndexOf('/') + 1);
            var named = spec != null && spec["$type"] != null ? TypesOf(spec["$type"], typeof(Object)) : null;
            if (type == typeof(Object))
            {
                if (text != null && (spec == null || !HasMeta(spec)))
                    type = typeof(TextAsset);
                else
                {
                    var t = named != null ? named[0] : TypeNamed(name, typeof(ScriptableObject));
                    type = t != null && typeof(ScriptableObject).IsAssignableFrom(t) ? t : typeof(GameObject);
                }
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(type) && named != null && type.IsAssignableFrom(named[0]))
                type = named[0];
            var prefab = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            var key = Key(path, type);
            if (cache.TryGetValue(key, out var found) && found != null)
            {
                cache[asked] = found;
                return prefab ? Part((GameObject)found, type) : found;
            }

            // Unity returns null when no asset is at the path. Here only a TextAsset needs a file;
            // a ScriptableObject, prefab template or art placeholder is made whether or not a file
            // exists.
            Object asset;
            if (type == typeof(TextAsset))
            {
                if (text == null) return null;
                asset = new TextAsset(text);
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                asset = ScriptableObject.CreateInstance(type);
                if (json != null) JsonUtility.FromJsonOverwrite(json, asset);
                new Prefab(null).Fill(asset, null, 0);
            }
            else if (prefab)
            {
                var kinds = named ?? new List<Type>();
                if (named == null && typeof(Component).IsAssignableFrom(type)) kinds.Add(type);
                else if (named == null && TypeNamed(name, typeof(Component)) is Type t) kinds.Add(t);
                asset = Prefab.Build(name, kinds, spec);
            }
            else
                asset = Placeholder(type, name);
            if (asset == null) return null;
            asset.name = name;
            cache[key] = cache[asked] = asset;
            return prefab ? Part((GameObject)asset, type) : asset;
        }

        // Engine.Reset, as a fresh start: the assets loaded so far are destroyed and load anew; prefab
        // templates, built from their unchanged specs, are kept.
        internal static void DestroyLoaded()
        {
            foreach (var key in new List<string>(cache.Keys))
                if (!(cache[key] is GameObject))
                {
                    cache[key].destroyed = true;
                    cache.Remove(key);
                }
        }

        // Loads of one path share one asset; a prefab is one template whatever component is asked.
        static string Key(string path, Type type)
        {
            var prefab = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            return Folder + "|" + path + "|" + (prefab ? "prefab" : type.FullName);
        }

        static Object Part(GameObject go, Type type)
        {
            if (type == typeof(GameObject) || type == typeof(Object)) return go;
            var had = go.GetComponent(type) != null;
            var c = (Component)Prefab.Part(go, type);
            // Unity's Load returns null when the prefab root lacks the component asked for. Here
            // the component is added to the shared template and its fields are filled.
            if (!had && c != null) new Prefab(go).Fill(c, go, 0);
            return c;
        }

        static JObject Spec(string json)
        {
            if (json == null) return null;
            try { return JToken.Parse(json) as JObject; }
            catch (Newtonsoft.Json.JsonException) { return null; }
        }

        static bool HasMeta(JObject spec)
        {
            foreach (var p in spec.Properties())
                if (p.Name.StartsWith("$")) return true;
            return false;
        }

        // A blank asset of an art type (Sprite, Texture2D, AudioClip, Material...) made by its constructor.
        internal static Object Placeholder(Type type, string name)
        {
            if (type.IsAbstract) return null;
            var ctors = new List<ConstructorInfo>(type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic));
            ctors.Sort((x, y) => x.GetParameters().Length.CompareTo(y.GetParameters().Length));
            foreach (var ctor in ctors)
            {
                var ps = ctor.GetParameters();
                var args = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                    args[i] = ps[i].HasDefaultValue ? ps[i].DefaultValue : ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null;
                try
                {
                    var o = (Object)ctor.Invoke(args);
                    o.name = name;
                    if (o is Material m && m.mainTexture == null)
                        m.mainTexture = new Texture2D(1, 1);
                    return o;
                }
                catch (TargetInvocationException)
                {
                }
            }
            return null;
        }

        // The types a "$type" names (one name or a list); null when it names none.
        internal static List<Type> TypesOf(JToken names, Type baseType)
        {
            var list = new List<Type>();
            foreach (var n in names is JArray a ? (IEnumerable<JToken>)a : new[] { names })
            {
                var t = n.Type == JTokenType.String ? TypeNamed((string)n, baseType) : null;
                if (t == null) Debug.LogWarning("Resources: no type " + n);
                else list.Add(t);
            }
            return list.Count > 0 ? list : null;
        }

        // The type of that full name, else of that name, among the loaded assemblies (full names sorted, first wins).
        static Type TypeNamed(string name, Type baseType)
        {
            lock (types)
            {
                var key = baseType.FullName + "|" + name;
                if (types.TryGetValue(key, out var found)) return found;
                Type best = null;
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] all;
                    try { all = asm.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { all = e.Types; }
                    foreach (var t in all)
                    {
                        if (t == null || !baseType.IsAssignableFrom(t) || (t.FullName != name && t.Name != name)) continue;
                        bool full = t.FullName == name, bestFull = best != null && best.FullName == name;
                        if (best == null || (full && !bestFull) || (full == bestFull && string.CompareOrdinal(t.FullName, best.FullName) < 0))
                            best = t;
                    }
                }
                types[key] = best;
                return best;
            }
        }
    }
}
