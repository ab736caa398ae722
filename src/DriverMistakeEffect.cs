/// <summary>
/// Zeroes the car's maximum speed, minimum speed and acceleration, then returns the same car
/// object.
/// </summary>
public class DriverMistakeEffect : IRaceEventEffect
{
    public DriverMistakeEffect()
    {
    }

    public ManagerialCar ApplyEffect(ManagerialCar c)
    {
        c.maxSpeed = 0;
        c.minSpeed = 0;
        c.acc = 0;
        return c;
    }
}
