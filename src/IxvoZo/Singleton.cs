using UnityEngine;

namespace IxvoZo
{
    /// <summary>
    /// Instance gives the object found in the scene, else a new GameObject carrying T, kept with
    /// DontDestroyOnLoad. IsInstanced never creates, so it is false while that new object's Awake
    /// runs. A destroyed instance reads as null, so the next scene's object is found again.
    /// </summary>
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        protected static T _instance;
        private static object _lock = new object();

        public static T Instance
        {
            get
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _instance = (T)FindObjectOfType(typeof(T));

                        if (_instance == null)
                        {
                            GameObject singleton = new GameObject();
                            singleton.name = "(singleton) " + typeof(T).ToString();
                            DontDestroyOnLoad(singleton);
                            _instance = singleton.AddComponent<T>();
                        }
                    }
                    return _instance;
                }
            }
        }

        public static bool IsInstanced()
        {
            return _instance != null;
        }
    }
}
