// Stand-in for UnityEngine.UI.Extensions.HorizontalScrollSnap (Unity UI Extensions), written from the game's calls.
namespace UnityEngine.UI.Extensions
{
    /// <summary>A paged horizontal scroll view; the pages are not drawn here, so a page sent to changes nothing.</summary>
    public class HorizontalScrollSnap : MonoBehaviour
    {
        public GameObject Pagination;

        public void GoToScreen(int screenIndex)
        {
        }
    }
}
