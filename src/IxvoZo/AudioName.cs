namespace IxvoZo
{
    /// <summary>
    /// The soundtracks AudioManager.PlayTrack loads by name from Resources/Audio/Soundtrack/
    /// &lt;name&gt;. No call names one yet, so it lists none.
    /// </summary>
    public enum AudioName
    {
    }
}
