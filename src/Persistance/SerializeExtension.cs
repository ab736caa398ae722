/*
 * Extension methods that give any JSON- or binary-persisted object its storage path and send its
 * saving, loading and deleting to PersistanceObjectManager. Paths come from AppConfiguration,
 * keyed by the object's runtime type name together with its own path id.
 */
using UnityEngine;
using IxvoZo;
using PrineFen;

namespace Persistance
{
    public static class SerializeExtension
    {
        public static string GetPath(this PersistanceJSONInterface obj)
        {
            // GetType().ToString() gives the namespace-qualified name of the runtime type, so a
            // subclass resolves its own entry rather than its base's.
            return AppConfiguration.instance.GetPathForEntity(obj.GetType().ToString(), obj.GetPathID());
        }

        public static PathItem.RootDir GetRootPathType(this PersistanceJSONInterface obj)
        {
            return AppConfiguration.instance.GetRootPathForEntity(obj.GetType().ToString());
        }

        public static string GetPath(this PersistanceBinaryInterface obj)
        {
            return AppConfiguration.instance.GetPathForEntity(obj.GetType().ToString(), obj.GetPathID());
        }

        public static void Save(this PersistanceJSONInterface obj)
        {
            PersistanceObjectManager.Instance.SaveObjFromJSON(obj);
        }

        public static bool Load(this PersistanceJSONInterface obj)
        {
            return PersistanceObjectManager.Instance.LoadDataObjFromJSON(obj);
        }

        public static bool Delete(this PersistanceJSONInterface obj)
        {
            return PersistanceObjectManager.Instance.DeleteObjWithJSON(obj);
        }


        public static void Save(this PersistanceBinaryInterface obj)
        {
            PersistanceObjectManager.Instance.SaveBinaryObj(obj);
        }
    }
}
