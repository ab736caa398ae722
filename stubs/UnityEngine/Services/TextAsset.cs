// Stand-in for UnityEngine.TextAsset (Unity engine), written from the game's calls: a text file from Resources.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string content;

        internal TextAsset(string text)
        {
            content = text;
        }

        public string text
        {
            get { return content; }
        }
    }
}
