namespace IxvoZo
{
    /// <summary>
    /// The parsed payload handed to the network callbacks beside the raw WWW.
    /// </summary>
    public class ResponsePackage
    {
    }
}
