/*
 * Holds a garage identified by id as a set of areas of development, one per skill type. It is
 * rebuilt from, and written back to, JSON in which each area is a nested serialized string.
 * Component lookups walk every area, checking its special component before its regular ones.
 */
using System;
using IxvoZo.Serialize;
using System.Collections.Generic;
using PrineFen.TeamMembers;
using TalleTix;

namespace PrineFen.Garage
{
    public class Garage : ISerializable, IGarage, IIdentifiable
    {
        private string _id;

        protected Dictionary<SkillType, IAreaOfDevelopment> _aods;

        public Garage(string serializedData)
        {
            Dictionary<string, object> deserializedObject = IPMiniJSON.Json.Deserialize(serializedData) as Dictionary<string, object>;

            _id = deserializedObject["id"] as string;

            List<object> aods = (List<object>)deserializedObject["aods"];
            _aods = new Dictionary<SkillType, IAreaOfDevelopment>();
            // Areas are keyed by the type read from their own data; two areas with the same type
            // make Add throw.
            foreach (string serializedAOD in aods)
            {
                AreaOfDevelopment aod = new AreaOfDevelopment(serializedAOD);
                _aods.Add(aod.AreaType, aod);
            }
        }

        public string Id { get { return _id; } }

        public IAreaOfDevelopment GetAOD(SkillType type)
        {
            IAreaOfDevelopment aod;
            if (_aods.TryGetValue(type, out aod))
            {
                return aod;
            }

            // Unlike GetComponent below, a missing area throws instead of returning null.
            throw new GarageException("No Area of Development named " + type + " found.");
        }

        public IGarageComponent GetComponent(ComponentType type)
        {
            // Stops at the first area that holds the type, in dictionary enumeration order. The
            // special component is checked first because HasComponent and the area's GetComponent
            // see only regular ones. Returns null when no area holds the type.
            foreach (KeyValuePair<SkillType, IAreaOfDevelopment> pair in _aods)
            {
                if (pair.Value.GetSpecialComponent().Type == type)
                {
                    return pair.Value.GetSpecialComponent();
                }

                if (pair.Value.HasComponent(type))
                {
                    return pair.Value.GetComponent(type);
                }
            }

            return null;
        }

        public IList<IAreaOfDevelopment> GetAODs()
        {
            List<IAreaOfDevelopment> aods = new List<IAreaOfDevelopment>();
            foreach (KeyValuePair<SkillType, IAreaOfDevelopment> pair in _aods)
            {
                aods.Add(pair.Value);
            }

            return aods;
        }

        public IList<IGarageComponent> GetComponents()
        {
            List<IGarageComponent> components = new List<IGarageComponent>();
            
            foreach (KeyValuePair<SkillType, IAreaOfDevelopment> pair in _aods)
            {
                // GetComponents with its default argument includes each area's special component,
                // so the result covers every component of the garage.
                foreach(IGarageComponent comp in pair.Value.GetComponents())
                {
                    components.Add(comp);
                }
            }

            return components;
        }

        public string SerializedData {
            get
            {
                Dictionary<string, object> container = new Dictionary<string, object>();

                container.Add("id", Id);

                List<string> serializedAods = new List<string>();
                foreach (KeyValuePair<SkillType, IAreaOfDevelopment> aod in _aods)
                {
                    serializedAods.Add(aod.Value.SerializedData);
                }
                // Uses the same shape the constructor reads: the id plus an array of serialized
                // area strings.
                container.Add("aods", serializedAods.ToArray());

                return IPMiniJSON.Json.Serialize(container);
            }
            }
    }
}
