/// <summary>
/// Applies a race event's effect to a car and returns the resulting ManagerialCar.
/// </summary>
public interface IRaceEventEffect
{
    ManagerialCar ApplyEffect(ManagerialCar c);
}
