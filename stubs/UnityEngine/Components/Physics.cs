// Stand-in for UnityEngine.Collider, BoxCollider, Rigidbody and CollisionDetectionMode (Unity engine), written from the game's calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CollisionDetectionMode
    {
        Discrete = 0,
        Continuous = 1
    }

    public sealed class Rigidbody : Component
    {
        [SerializeField] private bool m_IsKinematic;
        [SerializeField] private CollisionDetectionMode m_CollisionDetection;

        public bool isKinematic
        {
            get { return m_IsKinematic; }
            set { m_IsKinematic = value; }
        }

        public CollisionDetectionMode collisionDetectionMode
        {
            get { return m_CollisionDetection; }
            set { m_CollisionDetection = value; }
        }
    }

    public class Collider : Component
    {
        [SerializeField] private bool m_IsTrigger;

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }
    }

    public sealed class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Size = Vector3.one;

        static BoxCollider()
        {
            Engine.AfterUpdate += Triggers.Step;
        }

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        // The box (centred on the object) through the object's transform, as a world box.
        internal Bounds WorldBounds()
        {
            return Mesh.WorldBounds(new Bounds(Vector3.zero, m_Size), transform.localToWorldMatrix);
        }
    }

    // Trigger overlaps, checked once a frame between the boxes on active objects. When two boxes
    // (at least one a trigger) start to overlap, OnTriggerEnter(other) goes to the MonoBehaviours
    // of each box's object and of the object of the Rigidbody above it. Boxes under the same
    // Rigidbody do not meet.
    internal static class Triggers
    {
        private static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        internal static void Step()
        {
            List<BoxCollider> boxes = new List<BoxCollider>();
            foreach (GameObject root in Engine.Roots())
                boxes.AddRange(root.GetComponentsInChildren<BoxCollider>());
            Bounds[] world = new Bounds[boxes.Count];
            Rigidbody[] bodies = new Rigidbody[boxes.Count];
            for (int i = 0; i < boxes.Count; i++)
            {
                world[i] = boxes[i].WorldBounds();
                bodies[i] = boxes[i].GetComponentInParent<Rigidbody>();
            }

            HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
            List<(BoxCollider, BoxCollider)> entered = new List<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    if (!a.isTrigger && !b.isTrigger || bodies[i] != null && bodies[i] == bodies[j] || !world[i].Intersects(world[j]))
                        continue;
                    var pair = touching.Contains((b, a)) ? (b, a) : (a, b);
                    now.Add(pair);
                    if (!touching.Contains(pair))
                        entered.Add(pair);
                }
            touching = now;

            foreach (var (a, b) in entered)
            {
                Send(a, b);
                Send(b, a);
            }
        }

        private static void Send(Collider self, Collider other)
        {
            GameObject go = self.gameObject;
            Rigidbody body = self.GetComponentInParent<Rigidbody>();
            SendTo(go, other);
            if (body != null && body.gameObject != go)
                SendTo(body.gameObject, other);
        }

        private static void SendTo(GameObject go, Collider other)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && c != null)
                    Engine.CallMessage(c, "OnTriggerEnter", other);
        }
    }
}
