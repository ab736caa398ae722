/*
 * Float pit-stop attribute of a car; only the CommonCarAttribute constructors, from values or
 * SerializedData JSON.
 */
using IxvoZo.Serialize;

namespace PrineFen.Cars
{
    public class PitStopTime : CommonCarAttribute<float>
    {
        public PitStopTime(float baseValue, float currLevel, float maxLevel)
            : base(baseValue, currLevel, maxLevel)
        {
        }

        public PitStopTime(string serializedData) : base(serializedData)
        {
        }
    }
}
