using UnityEngine;

namespace IxvoZo
{
    /// <summary>
    /// Instance gives the object found in the scene, else a copy of the prefab
    /// Resources/Prefabs/&lt;T's name&gt;, whose serialized fields are wired there.
    /// </summary>
    public abstract class PrefabSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = (T)FindObjectOfType(typeof(T));

                    if (_instance == null)
                    {
                        _instance = Instantiate(Resources.Load<T>("Prefabs/" + typeof(T).Name));
                    }
                }
                return _instance;
            }
        }
    }
}
