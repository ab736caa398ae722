/*
 * Lets a caller upgrade one component type in a garage and get a success flag back.
 */
using PrineFen.Garage;

namespace DradeVio.Interfaces
{
    public interface IGaragesController
    {
        bool UpgradeComponent(IGarage garage, ComponentType type);
    }
}
