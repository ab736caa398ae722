/*
 * Float tyre-wear attribute of a car; only the CommonCarAttribute constructors, from values or
 * SerializedData JSON.
 */
using IxvoZo.Serialize;

namespace PrineFen.Cars
{
    public class TyreWear : CommonCarAttribute<float>
    {
        public TyreWear(float baseValue, float currLevel, float maxLevel)
            : base(baseValue, currLevel, maxLevel)
        {
        }

        public TyreWear(string serializedData) : base(serializedData)
        {
        }
    }
}
