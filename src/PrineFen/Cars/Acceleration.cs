/*
 * Float acceleration attribute of a car; it adds only the two CommonCarAttribute constructors,
 * from values or from SerializedData JSON.
 */
using IxvoZo.Serialize;

namespace PrineFen.Cars
{
    public class Acceleration : CommonCarAttribute<float>
    {
        public Acceleration(float baseValue, float currLevel, float maxLevel)
            : base(baseValue, currLevel, maxLevel)
        {
        }

        public Acceleration(string serializedData) : base(serializedData)
        {
        }
    }
}
