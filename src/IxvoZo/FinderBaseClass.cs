using UnityEngine;

namespace IxvoZo
{
    public class FinderBaseClass : MonoBehaviour
    {
        /// <summary>
        /// The child at a path below this object, e.g. "DriverName/Text".
        /// </summary>
        protected GameObject getGO(string path)
        {
            return transform.Find(path).gameObject;
        }
    }
}
