// Stand-in for UnityEngine.SceneManagement.Scene (Unity engine), written from the game's calls.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }
}
