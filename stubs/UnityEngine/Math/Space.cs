// Stand-in for UnityEngine.Space (Unity engine), written from the game's calls.
namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }
}
