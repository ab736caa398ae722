/// <summary>
/// A car model of the 3-D preview, by its place in Car3DUI's list: Ford is the first, the car of
/// the first tier, shown again after a career reset.
/// </summary>
public enum DriverCarIndex
{
    Ford
}
