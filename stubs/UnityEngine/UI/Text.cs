// Stand-in for UnityEngine.UI.Text (Unity UI), written from the game's calls.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = "";

        // null reads back as "", as in Unity.
        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }
}
