// Stand-in for UnityEngine.Component (Unity engine), written from the game's calls.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectValue;

        public GameObject gameObject
        {
            get { return gameObjectValue; }
        }

        public Transform transform
        {
            get { return gameObjectValue.transform; }
        }

        public string tag
        {
            get { return gameObjectValue.tag; }
            set { gameObjectValue.tag = value; }
        }

        public T GetComponent<T>()
        {
            return gameObjectValue.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObjectValue.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return gameObjectValue.GetComponents<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return gameObjectValue.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObjectValue.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return gameObjectValue.GetComponentInParent<T>();
        }

        // Calls the method (public or not) on every MonoBehaviour of this object and its active
        // ancestors.
        public void SendMessageUpwards(string methodName, object value = null)
        {
            object[] args = value == null ? new object[0] : new object[] { value };
            bool received = false;
            for (Transform t = transform; t != null; t = t.parentValue)
            {
                if (!t.gameObjectValue.activeInHierarchy)
                    continue;
                foreach (Component c in t.gameObjectValue.components.ToArray())
                    if (c is MonoBehaviour && !c.destroyed && Engine.CallMessage(c, methodName, args))
                        received = true;
            }
            if (!received)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
