/*
 * Float top-speed attribute of a car; only the CommonCarAttribute constructors, from values or
 * SerializedData JSON.
 */
using IxvoZo.Serialize;

namespace PrineFen.Cars
{
    public class MaxSpeed : CommonCarAttribute<float>
    {
        public MaxSpeed(float baseValue, float currLevel, float maxLevel)
            : base(baseValue, currLevel, maxLevel)
        {
        }

        public MaxSpeed(string serializedData) : base(serializedData)
        {
        }
    }
}
