/*
 * Float grip attribute of a car; only the CommonCarAttribute constructors, from values or
 * SerializedData JSON.
 */
using IxvoZo.Serialize;

namespace PrineFen.Cars
{
    public class Grip : CommonCarAttribute<float>
    {
        public Grip(float baseValue, float currLevel, float maxLevel)
            : base(baseValue, currLevel, maxLevel)
        {
        }

        public Grip(string serializedData) : base(serializedData)
        {
        }
    }
}
