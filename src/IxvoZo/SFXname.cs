namespace IxvoZo
{
    /// <summary>
    /// The sound effects AudioManager loads by name from Resources/Audio/SFX/&lt;name&gt;. No call
    /// names one yet, so it lists none.
    /// </summary>
    public enum SFXname
    {
    }
}
