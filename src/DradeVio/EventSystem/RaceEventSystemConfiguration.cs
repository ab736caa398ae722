using System.Collections.Generic;
using Persistance;
using UnityEngine;

namespace DradeVio.EventSystem
{
    /// <summary>
    /// Lazily loaded singleton that holds the race event settings read through the persistence
    /// layer.
    /// </summary>
    [System.Serializable]
    public class RaceEventSystemConfiguration : PersistanceJSONInterface
    {
        private static RaceEventSystemConfiguration _instance = null;

        public static RaceEventSystemConfiguration Instance
        {
            get
            {
                // If the constructor throws, _instance stays null and the next access tries the
                // load again.
                if (_instance == null)
                {
                    _instance = new RaceEventSystemConfiguration();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Drops the cached instance, so the next Instance access reads the configuration again.
        /// </summary>
        public static void Dispose()
        {
            _instance = null;
        }

        // frequency of a event to occur in a race
        public float issueFrequency;
        // frequency of skillDriver for eacco of them
        public float skillDriverFrequency;

        // each event configuration wraps the configuracion with a impact value range value
        public RaceEventConf driverMistake;
        public RaceEventConf safetyCar;
        public RaceEventConf weatherChange;
        public SkillDriverConf skillDriver;
        public IssueConf tyrePuncture;
        public IssueConf engineFailure; 
        public IssueConf gearboxIssue;
     

        // issues criticital levels
        public List<CriticityRange> criticityRanges = new List<CriticityRange>();

        private RaceEventSystemConfiguration()
        {
            // Field initializers have already run, so loaded values overwrite them and fields
            // absent from the JSON keep their defaults. Load returns false when the file is
            // missing or can't be read.
            if (!this.Load())
            {
                throw new System.Exception("RaceEventSystemConfiguration file not found!");
            }
        }




        #region PersistanceJSONInterface

        /// <summary>
        /// Path for json relative to Resources or persistanceDataPath folders. Depends on entityPackageConfig.
        /// </summary>
        /// <returns>Relative path to file</returns>
        public string GetPathID()
        {
            // Fixed id, so this type always maps to one configuration file.
            return "RaceEventSystemConfiguration";
        }

        public void SetPathID(string id)
        {
            throw new System.Exception("method not implemented!");
        }

        /// <summary>
        /// Returns the string representation of the object
        /// </summary>
        /// <returns>String representation of the object</returns>
        public string GetJSONString()
        {
            string jsonStr = JsonUtility.ToJson(this, true);

          

            return jsonStr;
        }

        /// <summary>
        /// Fills the object with the json string
        /// </summary>
        /// <param name="jsonString">string to deserialize</param>
        public void DeserializeJSON(string jsonString)
        {



            // FromJsonOverwrite only replaces fields that are present in the JSON.
            JsonUtility.FromJsonOverwrite(jsonString, this);

           
        }

       

        public void Clear(bool delete)
        {
            throw new System.Exception("Clear method not implemented!");
          
        }

        #endregion
    }
}
