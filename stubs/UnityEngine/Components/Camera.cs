// Stand-in for UnityEngine.Camera (Unity engine), written from the game's calls.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        [SerializeField] private float m_FieldOfView = 60f;
        // Width over height of the screen it renders to; a portrait phone screen (1080 x 1920).
        [SerializeField] private float m_Aspect = 1080f / 1920f;

        public float fieldOfView
        {
            get { return m_FieldOfView; }
            set { m_FieldOfView = value; }
        }

        public float aspect
        {
            get { return m_Aspect; }
            set { m_Aspect = value; }
        }

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject root in Engine.Roots())
                    foreach (Camera cam in root.GetComponentsInChildren<Camera>())
                        if (cam.enabled && cam.gameObject.tag == "MainCamera")
                            return cam;
                return null;
            }
        }
    }
}
