// Stand-in for UnityEngine.GameObject (Unity engine), written from the game's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        // Set by DontDestroyOnLoad on the root: SceneManager keeps such roots on a scene change.
        internal bool keepOnLoad;
        // A prefab template kept aside: it and its children are out of the scene (no Awake, no
        // Update, not found); Instantiate of it makes a normal scene object.
        internal bool isTemplate;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type type in components)
                AddComponent(type);
        }

        // template: true creates a prefab template (out of the scene, so adding components to it
        // runs no Awake).
        internal GameObject(string name, bool template)
        {
            this.name = name;
            isTemplate = template;
            components.Add(new Transform { gameObjectValue = this });
            Engine.Register(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any string is accepted as a tag in this stub, whereas Unity throws when the tag is not
        /// defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public SceneManagement.Scene scene
        {
            // Every object outside a template reports the active scene here, even roots marked by
            // DontDestroyOnLoad, which Unity moves into a separate DontDestroyOnLoad scene.
            get { return inScene ? Engine.activeScene : default(SceneManagement.Scene); }
        }

        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentValue)
                    if (!t.gameObjectValue.activeSelfValue)
                        return false;
                return true;
            }
        }

        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        // Not under a prefab template.
        internal bool inScene
        {
            get { return !transform.root.gameObjectValue.isTemplate; }
        }

        // Active in the scene and not destroyed: what gets messages, updates and coroutines.
        internal bool isLive
        {
            get { return !destroyed && activeInHierarchy && inScene; }
        }

        // Brings a template root (built with messages held back) into the scene: Awake and OnEnable
        // run down its active subtree.
        internal void EnterScene()
        {
            isTemplate = false;
            if (isLive)
                Engine.Activate(this);
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value)
                return;
            bool wasLive = isLive;
            activeSelfValue = value;
            bool nowLive = isLive;
            if (!wasLive && nowLive)
                Engine.Activate(this);
            else if (wasLive && !nowLive)
                Engine.Deactivate(this);
        }

        // ---- components

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(transform is RectTransform))
                    ReplaceTransform(new RectTransform());
                return transform;
            }
            foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(required.m_Type0) == null && !required.m_Type0.IsAbstract)
                    AddComponent(required.m_Type0);
            Component c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            if (c is MonoBehaviour mb && isLive)
                Engine.Awaken(mb);
            return c;
        }

        // Adds a component without any lifecycle message.
        internal void Attach(Component c)
        {
            c.gameObjectValue = this;
            components.Add(c);
            if (c is MonoBehaviour mb)
                Engine.Register(mb);
        }

        // AddComponent<RectTransform> turns the Transform into a RectTransform in place.
        internal void ReplaceTransform(Transform t)
        {
            Transform old = transform;
            t.gameObjectValue = this;
            t.CopyFrom(old);
            t.parentValue = old.parentValue;
            if (t.parentValue != null)
                t.parentValue.children[t.parentValue.children.IndexOf(old)] = t;
            foreach (Transform child in old.children)
            {
                child.parentValue = t;
                t.children.Add(child);
            }
            old.children.Clear();
            old.destroyed = true;
            components[0] = t;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found)
                    return found;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
                if (c is T t)
                    found.Add(t);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive, found, true);
            return found.Count > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive, found, false);
            return found.ToArray();
        }

        static bool Collect<T>(GameObject go, bool includeInactive, List<T> found, bool first)
        {
            if (!includeInactive && !go.activeInHierarchy)
                return false;
            foreach (Component c in go.components)
                if (c is T t)
                {
                    found.Add(t);
                    if (first)
                        return true;
                }
            foreach (Transform child in go.transform.children)
                if (Collect(child.gameObjectValue, includeInactive, found, first))
                    return true;
            return false;
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parentValue)
                if (t.gameObjectValue.activeInHierarchy)
                {
                    T found = t.gameObjectValue.GetComponent<T>();
                    if (found != null)
                        return found;
                }
            return default(T);
        }

        // ---- Find (active objects only; a name or a path "A/B", "/Root/B")

        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject go in Engine.AllObjects())
                if (go.isLive && Matches(go.transform, parts, name.StartsWith("/")))
                    return go;
            return null;
        }

        static bool Matches(Transform t, string[] parts, bool fromRoot)
        {
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parentValue)
                if (t == null || t.name != parts[i])
                    return false;
            return !fromRoot || t == null;
        }
    }
}
