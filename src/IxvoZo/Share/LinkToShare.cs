namespace IxvoZo.Share
{
    /// <summary>
    /// A link handed to InterfaceShareConnector.Share. Nothing in the game shares yet.
    /// </summary>
    public class LinkToShare
    {
    }
}
