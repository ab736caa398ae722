/*
 * Float braking attribute of a car; only the CommonCarAttribute constructors, from values or from
 * SerializedData JSON.
 */
using IxvoZo.Serialize;

namespace PrineFen.Cars
{
    public class Breaking : CommonCarAttribute<float>
    {
        public Breaking(float baseValue, float currLevel, float maxLevel)
            : base(baseValue, currLevel, maxLevel)
        {
        }

        public Breaking(string serializedData) : base(serializedData)
        {
        }
    }
}
