using UnityEngine;

namespace IxvoZo
{
    /// <summary>
    /// An object placed in one scene, never created: Awake registers it, OnDestroy unregisters it.
    /// Instance falls back to the object found in the scene (one whose Awake has not run yet), and
    /// is null when the scene has none; IsInstanced tells whether one is registered.
    /// </summary>
    public abstract class SceneSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = (T)FindObjectOfType(typeof(T));
                }
                return _instance;
            }
        }

        public static bool IsInstanced()
        {
            return _instance != null;
        }

        protected virtual void Awake()
        {
            _instance = this as T;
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
