/*
 * Holds the music and effects volumes and persists them as JSON under a fixed path id. On Awake it
 * loads the saved values, and if Load reports failure it saves the defaults of 1.
 */
using UnityEngine;
using Persistance;
using IxvoZo;

namespace DradeVio.Settings
{
    public class SettingsController : Singleton<SettingsController>, PersistanceJSONInterface
    {
        public float MusicVolume = 1f;
        public float FxVolume = 1f;

        void Awake()
        {
            // The load is attempted only while IsInstanced reports false.
            if (!Singleton<SettingsController>.IsInstanced())
            {
                if (this.Load() == false)
                    Init();
            }
        }

        private void Init()
        {
            this.Save();
        }

        public string GetPathID()
        {
            return "SettingsPrefs";
        }

        public void SetPathID(string id)
        {
            throw new System.Exception("method not implemented!");
        }

        public string GetJSONString()
        {
            return JsonUtility.ToJson(this);
        }

        public void DeserializeJSON(string jsonString)
        {
            // FromJsonOverwrite writes onto this existing object, so any field missing from the
            // JSON keeps its current value.
            JsonUtility.FromJsonOverwrite(jsonString, this);
        }
    }
}
