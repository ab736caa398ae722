// Stand-in for UnityEngine.Camera (Unity engine), written from the game's calls.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        // The screen it renders to: a portrait phone screen, 1920 pixels high and aspect times
        // that wide (1080 x 1920).
        private const float ScreenHeight = 1920f;

        [SerializeField] private float m_FieldOfView = 60f;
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

        // A perspective projection looking down the camera's forward (z) axis: pixels from the
        // bottom-left corner, z the distance in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float tan = Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
            float x = 0.5f * (1f + p.x / (p.z * tan * m_Aspect)), y = 0.5f * (1f + p.y / (p.z * tan));
            return new Vector3(x * ScreenHeight * m_Aspect, y * ScreenHeight, p.z);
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
