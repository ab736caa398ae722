using UnityEngine;

namespace IxvoZo
{
    /// <summary>
    /// A service kept across scenes: Instance (as Singleton's) gives the registered object, else the
    /// one found in the scene, else a new GameObject carrying T, kept with DontDestroyOnLoad.
    /// IsInstanced never creates; it stays false while the first instance's Awake runs, unless that
    /// Awake calls base.Awake, which registers it.
    /// </summary>
    public abstract class InstantiatedSingleton<T> : Singleton<T> where T : MonoBehaviour
    {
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
