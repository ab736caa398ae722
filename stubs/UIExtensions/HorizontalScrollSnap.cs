// Stand-in for UnityEngine.UI.Extensions.HorizontalScrollSnap (Unity UI Extensions), written from the game's calls.
namespace UnityEngine.UI.Extensions
{
    /// <summary>A paged horizontal scroll view: holds the page it was sent to.</summary>
    public class HorizontalScrollSnap : MonoBehaviour
    {
        public GameObject Pagination;
        private int _currentPage;

        public void GoToScreen(int screenIndex)
        {
            _currentPage = screenIndex;
        }
    }
}
