// Stand-in for UnityEngine.JsonUtility (Unity engine), written from the game's calls: Unity's field rules on Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
        };
        internal static readonly JsonSerializer Serializer = JsonSerializer.Create(Settings);

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var sw = new StringWriter(System.Globalization.CultureInfo.InvariantCulture);
            using (var w = new JsonTextWriter(sw) { Formatting = prettyPrint ? Formatting.Indented : Formatting.None, Indentation = 4 })
                Serializer.Serialize(w, obj);
            return sw.ToString();
        }

        public static T FromJson<T>(string json)
        {
            // Unity throws an ArgumentException when T derives from UnityEngine.Object, such as a
            // MonoBehaviour or ScriptableObject. This stub has no check on T and deserializes
            // anyway.
            return (T)JsonConvert.DeserializeObject(json, typeof(T), Settings);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            JsonConvert.PopulateObject(json, objectToOverwrite, Settings);
        }
    }

    // Unity's rules: serialized fields only (no properties), data types only (no dictionaries, no Object
    // references); a null string, list or [Serializable] class is written as "", [] or a default instance.
    internal sealed class UnityContractResolver : DefaultContractResolver
    {
        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            var list = new List<MemberInfo>();
            foreach (var f in SerializedFields.Of(objectType))
                if (SerializedFields.IsData(f.FieldType)) list.Add(f);
            return list;
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var p = base.CreateProperty(member, memberSerialization);
            p.Readable = true;
            p.Writable = true;
            p.Ignored = false;
            p.ValueProvider = new NonNullProvider(p.ValueProvider, ((FieldInfo)member).FieldType);
            return p;
        }

        protected override JsonObjectContract CreateObjectContract(Type objectType)
        {
            var c = base.CreateObjectContract(objectType);
            if (c.DefaultCreator == null && !objectType.IsAbstract)
                c.DefaultCreator = () => SerializedFields.New(objectType);
            return c;
        }

        sealed class NonNullProvider : IValueProvider
        {
            readonly IValueProvider inner;
            readonly Type type;

            public NonNullProvider(IValueProvider inner, Type type)
            {
                this.inner = inner;
                this.type = type;
            }

            public void SetValue(object target, object value)
            {
                inner.SetValue(target, value);
            }

            public object GetValue(object target)
            {
                return inner.GetValue(target) ?? DefaultOf(type);
            }
        }

        internal static object DefaultOf(Type t)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            return SerializedFields.New(t);
        }
    }
}
