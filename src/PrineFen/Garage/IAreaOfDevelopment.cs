/*
 * A development area groups garage components under one skill type; components are looked up by
 * type, and one special component can be left out of GetComponents.
 */
using System.Collections.Generic;
using PrineFen.Cars;
using PrineFen.TeamMembers;
using IxvoZo.Serialize;

namespace PrineFen.Garage
{
    public interface IAreaOfDevelopment : ISerializable
    {
        SkillType AreaType { get; }
        IGarageComponent GetComponent(ComponentType type);
        IGarageComponent GetSpecialComponent();
        List<IGarageComponent> GetComponents(bool includeSpecial = true);
        bool HasComponent(ComponentType type);
    }
}
