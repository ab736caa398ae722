using UnityEngine;

namespace IxvoZo
{
    /// <summary>
    /// A service kept across scenes: Instance gives the registered object, else the one found in
    /// the scene, else a new GameObject carrying T, kept with DontDestroyOnLoad.
    /// IsInstanced never creates; it stays false while the first instance's Awake runs.
    /// </summary>
    public abstract class InstantiatedSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;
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

        protected virtual void Awake()
        {
            if (_instance == null)
            {
                _instance = this as T;
            }
        }

        protected virtual void OnDestroy()
        {
            if (ReferenceEquals(_instance, this))
            {
                _instance = null;
            }
        }
    }
}
