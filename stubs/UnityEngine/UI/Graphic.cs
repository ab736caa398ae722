// Stand-in for UnityEngine.UI.Graphic and MaskableGraphic (Unity UI), written from the game's calls.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>(); }
        }

        // Nothing is drawn here, so there is no mesh or material to rebuild.
        public void SetAllDirty()
        {
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
