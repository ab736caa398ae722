// Stand-in for UnityEngine.EventSystems (Unity engine): IPointerClickHandler and PointerEventData, written from the game's calls.
namespace UnityEngine.EventSystems
{
    // What a tap passes to the clicked object's handlers.
    public class PointerEventData
    {
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
