// Stand-in for UnityEngine.Behaviour (Unity engine), written from the game's calls.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value)
                    return;
                enabledValue = value;
                if (this is MonoBehaviour mb && gameObjectValue != null && gameObjectValue.isLive && !destroyed)
                {
                    if (value)
                        Engine.Awaken(mb);
                    else
                        Engine.Disable(mb);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledValue && gameObjectValue != null && gameObjectValue.isLive; }
        }
    }
}
