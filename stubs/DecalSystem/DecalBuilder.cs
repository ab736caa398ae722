// Stand-in for DecalBuilder of the Simple Decal System, written from the game's calls.
/// <summary>
/// Builds a decal's mesh from the geometry it covers. Nothing is drawn here, so building leaves the
/// decal's material and sprite as they are.
/// </summary>
public static class DecalBuilder
{
    public static void BuildDecal(Decal decal)
    {
    }
}
