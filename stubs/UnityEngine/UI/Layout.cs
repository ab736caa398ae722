// Stand-in for the UnityEngine.UI layout components LayoutElement, VerticalLayoutGroup, GridLayoutGroup and CanvasScaler (Unity UI), written from the game's calls.
namespace UnityEngine.UI
{
    // Layout settings only: children are not arranged.
    public class LayoutElement : MonoBehaviour
    {
        [SerializeField] private float m_MinHeight = -1f;
        [SerializeField] private float m_PreferredHeight = -1f;

        public float minHeight
        {
            get { return m_MinHeight; }
            set { m_MinHeight = value; }
        }

        public float preferredHeight
        {
            get { return m_PreferredHeight; }
            set { m_PreferredHeight = value; }
        }
    }

    public class VerticalLayoutGroup : MonoBehaviour
    {
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        [SerializeField] private Vector2 m_CellSize = new Vector2(100f, 100f);

        public Vector2 cellSize
        {
            get { return m_CellSize; }
            set { m_CellSize = value; }
        }
    }

    public class CanvasScaler : MonoBehaviour
    {
        [SerializeField] private Vector2 m_ReferenceResolution = new Vector2(800f, 600f);

        public Vector2 referenceResolution
        {
            get { return m_ReferenceResolution; }
            set { m_ReferenceResolution = value; }
        }
    }
}
