/// <summary>
/// Four audio source kinds: music, SFX, backgroundSFX and overlaySFX; music is the default value.
/// </summary>
public enum AudioSourceType
{
    music,
    SFX,
    backgroundSFX,
    overlaySFX
}
