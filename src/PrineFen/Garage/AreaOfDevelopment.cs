/*
 * Groups the garage components that belong to one skill area: regular components keyed by
 * component type, plus one special component. A new area asks the GarageToolbox singleton which
 * component types it holds and creates each at level 0. The other constructor rebuilds the same
 * shape from the JSON that SerializedData produces. Lookups by type search only the regular
 * components, while GetComponents and serialization also include the special one.
 */
using System;
using System.Collections.Generic;
using IxvoZo;
using IxvoZo.Serialize;
using PrineFen.TeamMembers;
using TalleTix;

namespace PrineFen.Garage
{
    public class AreaOfDevelopment : ISerializable, IAreaOfDevelopment
    {
        private readonly GarageToolbox _toolbox;

        private readonly SkillType _areaType;
        private readonly Dictionary<ComponentType, IGarageComponent> _components;
        private readonly IGarageComponent _specialComponent;

        public AreaOfDevelopment(SkillType type)
        {
            // The toolbox decides which component types this area gets and which one is special.
            _toolbox = InstantiatedSingleton<GarageToolbox>.Instance;

            _areaType = type;
            _components = new Dictionary<ComponentType, IGarageComponent>();

            ComponentType[] cTypes = _toolbox.GetComponentTypesForArea(type);
            foreach (ComponentType cType in cTypes)
            {
                // A component type listed twice by the toolbox makes Add throw.
                _components.Add(cType, new GarageComponent(cType));
            }

            _specialComponent = new GarageComponent(_toolbox.GetSpecialComponentTypeForArea(type));
        }

        public AreaOfDevelopment(string serializedData)
        {
            _toolbox = InstantiatedSingleton<GarageToolbox>.Instance;

            Dictionary<string, object> deserializedObject = IPMiniJSON.Json.Deserialize(serializedData) as Dictionary<string, object>;

            _areaType = (SkillType)Enum.Parse(typeof(SkillType), deserializedObject["type"] as string);
            // Each component is stored as its own JSON string inside this object, so parsing is
            // nested: the outer text yields strings, and GarageComponent parses each one.
            _specialComponent = new GarageComponent(deserializedObject["specialComponent"] as string);
            _components = new Dictionary<ComponentType, IGarageComponent>();

            List<object> comps = (List<object>)deserializedObject["components"];
            foreach (string serializedComp in comps)
            {
                GarageComponent comp = new GarageComponent(serializedComp);
                // Components are keyed by the type read from their own data; two with the same
                // type make Add throw.
                _components.Add(comp.Type, comp);
            }
        }


        /// <summary>
        /// Returns a new list in dictionary enumeration order, with the special component appended
        /// last when included.
        /// </summary>
        public List<IGarageComponent> GetComponents(bool includeSpecial = true)
        {
            List<IGarageComponent> components = new List<IGarageComponent>();
            foreach (KeyValuePair<ComponentType, IGarageComponent> pair in _components)
            {
                components.Add(pair.Value);
            }

            if (includeSpecial)
            {
                components.Add(_specialComponent);
            }

            return components;
        }
        public SkillType AreaType { get { return _areaType; } }

        public IGarageComponent GetComponent(ComponentType type)
        {
            IGarageComponent component;
            if (_components.TryGetValue(type, out component))
            {
                return component;
            }

            // Only regular components are searched, so asking for the special component's type
            // throws here. GetSpecialComponent returns that one.
            throw new GarageException("Garage component for skill named " + type + " not found.");
        }

        public bool HasComponent(ComponentType type)
        {
            IGarageComponent component;
            if (_components.TryGetValue(type, out component))
            {
                return true;
            }

            return false;
        }

        public IGarageComponent GetSpecialComponent()
        {
            return _specialComponent;
        }

        public string SerializedData
        {
            get
            {
                Dictionary<string, object> container = new Dictionary<string, object>();

                container.Add("type", AreaType.ToString());
                // Components are written as nested JSON strings, matching what the string
                // constructor reads.
                container.Add("specialComponent", GetSpecialComponent().SerializedData);

                List<string> serializedComps = new List<string>();
                foreach(KeyValuePair<ComponentType, IGarageComponent> comp in _components)
                {
                    serializedComps.Add(comp.Value.SerializedData);
                }
                container.Add("components", serializedComps.ToArray());

                return IPMiniJSON.Json.Serialize(container);
            }
        }
    }
}
