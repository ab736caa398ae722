using System.Collections.Generic;
using PrineFen.TeamMembers;

namespace PrineFen.TeamMembersMarket
{
    public class EngineersMarket : AbstractTeamMembersMarket<IEngineer>, IEngineersMarket
    {
        #region CONSTRUCTORS
        public EngineersMarket(string serializedData) 
        {
            // Expects a JSON object whose "availableMembers" entry is a list of strings, each one
            // engineer's serialized data in the form SerializedData writes, so the two round-trip.
            Dictionary<string, object> structure = IPMiniJSON.Json.Deserialize(serializedData) as Dictionary<string, object>;

            List<object> availableMembers = (List<object>)structure["availableMembers"];
            _availableMembers = new List<IEngineer>();
            // The loop casts each element to string, so a non-string element throws
            // InvalidCastException instead of being skipped.
            foreach (string data in availableMembers)
            {
                _availableMembers.Add(new Engineer(data));
            }
        }
        #endregion

        public override string SerializedData
        {
            get
            {
                Dictionary<string, object> structure = new Dictionary<string, object>();

                List<string> availableMembers = new List<string>();
                foreach (var member in AvailableMembers)
                {
                    availableMembers.Add(member.SerializedData);
                }

                // Each engineer's data is stored as a JSON string value rather than a nested
                // object, matching what the constructor reads back.
                structure.Add("availableMembers", availableMembers.ToArray());

                return IPMiniJSON.Json.Serialize(structure);
            }
        }
    }
}
