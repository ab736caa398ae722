/*
 * Holds the component-level summary that CarToolbox.GetCarData returns.
 */
namespace PrineFen.Cars
{
    public class CarData
    {
        public int maxComponentLevel;
        public int minComponentLevel;
        public float avgComponentLevel;

        public CarData()
        {
        }
    }
}
