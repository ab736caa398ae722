/// <summary>
/// An engineer's portrait. Engineer photo strings have the same layered form as drivers', so the
/// driver viewer shows them as they are.
/// </summary>
public class EngineerPhotoUI : DriverPhotoUI
{
}
