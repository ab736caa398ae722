/*
 * Float reliability attribute of a car; only the CommonCarAttribute constructors, from values or
 * SerializedData JSON.
 */
using IxvoZo.Serialize;

namespace PrineFen.Cars
{
    public class Reliability : CommonCarAttribute<float>
    {
        public Reliability(float baseValue, float currLevel, float maxLevel)
            : base(baseValue, currLevel, maxLevel)
        {
        }

        public Reliability(string serializedData) : base(serializedData)
        {
        }
    }
}
