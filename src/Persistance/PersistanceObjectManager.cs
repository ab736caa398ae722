/*
 * Saves and loads persistence objects through BinaryFormatter streams, with binders that limit
 * which types a file may contain. Objects with a JSON form are written as one serialized string.
 * They are read back through a binder that accepts only strings, or loaded from a Unity TextAsset
 * when their root is Resources. Binary objects are serialized as a whole object graph. They are
 * read back with a binder limited to the assembly of the requested type T. LoadBinaryObj builds
 * the file path from T's full type name and an id, using the app configuration.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using IxvoZo;
using UnityEngine;


namespace Persistance
{
    public class PersistanceObjectManager : InstantiatedSingleton<PersistanceObjectManager>
    {
        private sealed class StringOnlyBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Only the type's full name is compared and the stream's assembly name is ignored,
                // so any other type named in the stream throws and stops deserialization.
                if (typeName == typeof(string).FullName)
                {
                    return typeof(string);
                }
                throw new SerializationException("Unexpected type in save file: " + typeName);
            }
        }

        // Binds only the types of the loaded type's own assembly.
        private sealed class AssemblyOnlyBinder : SerializationBinder
        {
            private readonly System.Reflection.Assembly _assembly;

            public AssemblyOnlyBinder(System.Reflection.Assembly assembly)
            {
                _assembly = assembly;
            }

            public override Type BindToType(string assemblyName, string typeName)
            {
                // Assembly.GetType returns null for a name not defined in that assembly, which
                // leads to the exception below. The assembly name recorded in the stream is never
                // consulted.
                Type type = _assembly.GetType(typeName);
                if (type != null)
                {
                    return type;
                }
                throw new SerializationException("Unexpected type in save file: " + typeName);
            }
        }

        protected override void Awake()
        {
            base.Awake();
            // This sets a process-wide environment variable each time the singleton's Awake runs,
            // after the base setup.
            Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
        }


        public bool DeleteObjWithJSON(PersistanceJSONInterface obj)
        {
            string path = obj.GetPath();
            // Deletion needs a plain string prefix match against persistentDataPath and an
            // existing file. If either check fails, nothing is removed and the method returns
            // false.
            if (path.StartsWith(Application.persistentDataPath))
            {
                if (File.Exists(obj.GetPath()))
                {
                    File.Delete(path);
                    return true;
                }
            }

            return false;
        }


        public bool LoadDataObjFromJSON(PersistanceJSONInterface obj)
        {
            string path = obj.GetPath();
            PathItem.RootDir rootDir = obj.GetRootPathType();

            // A Resources path goes to Resources.Load as given. If no TextAsset is found, control
            // falls through to the final return false.
            if (rootDir == PathItem.RootDir.Resources)
            {
                TextAsset data = Resources.Load<TextAsset>(path);
                
                if (data != null)
                {
                    obj.DeserializeJSON(data.text);
                    return true;
                }
            }
            else
            {
                if (File.Exists(obj.GetPath()))
                {
                    // The string overload swallows every exception and returns null, so an
                    // unreadable or wrong-typed file returns false here instead of throwing.
                    string data = ReadFromBinaryFile(obj.GetPath());
                    if (data != null)
                    {
                        obj.DeserializeJSON(data);
                        return true;

                    }
                    return false;

                }
                else 
                {
                    return false;
                }
                
            }

            return false;
        }

        public void SaveObjFromJSON(PersistanceJSONInterface obj)
        {
            // A null or empty JSON string skips the write, which leaves any existing file at that
            // path unchanged.
            if (obj != null && !String.IsNullOrEmpty(obj.GetJSONString()))
            {
                WriteToBinaryFile<string>(obj.GetPath(), obj.GetJSONString());
            }
        }

        public void SaveBinaryObj(PersistanceBinaryInterface obj)
        {
            // The whole object graph is serialized, so every type reachable from obj must be
            // serializable by BinaryFormatter.
            PersistanceObjectManager.WriteToBinaryFile<PersistanceBinaryInterface>(obj.GetPath(), obj);
        }

        public static T LoadBinaryObj<T>(string id) where T : PersistanceBinaryInterface
        {
            // For example, a type named Game.Player and id "7" resolve to whatever path the
            // configuration returns for that pair. If that file is missing, File.Open throws.
            return PersistanceObjectManager.ReadFromBinaryFile<T>(
                AppController.Instance.configuration.GetPathForEntity(typeof(T).ToString(), id));
        }

        public static void WriteToBinaryFile<T>(string filePath, T objectToWrite, bool append = false)
        {
            // File.Create overwrites any existing file at filePath, so each save replaces the
            // previous contents.
            using (Stream stream = File.Create(filePath))
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                binaryFormatter.Serialize(stream, objectToWrite);
            }
        }

        // reading
        public static T ReadFromBinaryFile<T>(string filePath)
        {
            using (Stream stream = File.Open(filePath, FileMode.Open))
            {
                var binaryFormatter = new BinaryFormatter();
                binaryFormatter.Binder = new AssemblyOnlyBinder(typeof(T).Assembly);
                // Exceptions from opening, binding or the cast propagate to the caller. The cast
                // throws if the root object is not a T.
                return (T) binaryFormatter.Deserialize(stream);
            }
        }

        public static string ReadFromBinaryFile(string filePath)
        {
            try
            {
                object data;
                using (Stream stream = File.Open(filePath, FileMode.Open))
                {
                    var binaryFormatter = new BinaryFormatter();
                    binaryFormatter.Binder = new StringOnlyBinder();
                    data = binaryFormatter.Deserialize(stream);
                }

                // The binder only lets a string through, so in practice the deserialized string
                // itself is returned.
                return Convert.ToString(data);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
