// Stand-in for UnityEngine.UI.ScrollRect (Unity UI), written from the game's calls.
namespace UnityEngine.UI
{
    // Holds the scroll position (0..1 on each axis, 1 = top); content is not moved or dragged.
    public class ScrollRect : MonoBehaviour
    {
        [SerializeField] private RectTransform m_Content;
        [SerializeField] private Vector2 m_NormalizedPosition = new Vector2(0f, 1f);

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public Vector2 normalizedPosition
        {
            get { return m_NormalizedPosition; }
            set { m_NormalizedPosition = value; }
        }

        public float verticalNormalizedPosition
        {
            get { return m_NormalizedPosition.y; }
            set { m_NormalizedPosition.y = value; }
        }
    }
}
