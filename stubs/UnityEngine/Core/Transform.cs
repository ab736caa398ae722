// Stand-in for UnityEngine.Transform (Unity engine), written from the game's calls.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPositionValue = Vector3.zero;
        Quaternion localRotationValue = Quaternion.identity;
        Vector3 localScaleValue = Vector3.one;

        internal Transform()
        {
        }

        // Copies the local placement (Instantiate, AddComponent<RectTransform>).
        internal virtual void CopyFrom(Transform other)
        {
            localPositionValue = other.localPositionValue;
            localRotationValue = other.localRotationValue;
            localScaleValue = other.localScaleValue;
        }

        // ---- hierarchy

        public Transform parent
        {
            get { return parentValue; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentValue != null)
                    t = t.parentValue;
                return t;
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if ((object)parent == parentValue)
                return;
            GameObject go = gameObjectValue;
            bool wasLive = go.isLive;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            SetParentRaw(parent);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = parent == null ? Vector3.one : parent.lossyScale;
                localScaleValue = Divide(worldScale, parentScale);
            }
            bool nowLive = go.isLive;
            if (!wasLive && nowLive)
                Engine.Activate(go);
            else if (wasLive && !nowLive)
                Engine.Deactivate(go);
        }

        // Moves this transform under parent (last child), without lifecycle messages.
        internal void SetParentRaw(Transform parent)
        {
            if (parentValue != null)
                parentValue.children.Remove(this);
            parentValue = parent;
            if (parent != null)
                parent.children.Add(this);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        // A path of child names separated by '/', inactive children included.
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                if (part.Length == 0)
                    continue;
                Transform next = null;
                foreach (Transform child in t.children)
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                if (next == null)
                    return null;
                t = next;
            }
            return t;
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        public int GetSiblingIndex()
        {
            return parentValue == null ? Engine.Roots().IndexOf(gameObjectValue) : parentValue.children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            // A root object keeps its place here, whereas Unity reorders root objects among the
            // scene's roots.
            if (parentValue == null)
                return;
            List<Transform> list = parentValue.children;
            list.Remove(this);
            list.Insert(index < 0 ? 0 : index > list.Count ? list.Count : index, this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        // Walks the children by index, as Unity does.
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++)
                yield return children[i];
        }

        // ---- placement

        public Vector3 localPosition
        {
            get { return localPositionValue; }
            set { localPositionValue = value; }
        }

        public Quaternion localRotation
        {
            get { return localRotationValue; }
            set { localRotationValue = value; }
        }

        public Vector3 localScale
        {
            get { return localScaleValue; }
            set { localScaleValue = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotationValue.eulerAngles; }
            set { localRotationValue = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return parentValue == null ? localPositionValue : parentValue.TransformPoint(localPositionValue); }
            set { localPositionValue = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentValue == null ? localRotationValue : parentValue.rotation * localRotationValue; }
            set { localRotationValue = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            // A componentwise product of local scales that ignores rotation; Unity's lossyScale
            // takes parent rotations into account, so the two differ under a rotated parent with
            // non-uniform scale.
            get { return parentValue == null ? localScaleValue : Multiply(parentValue.lossyScale, localScaleValue); }
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(localPositionValue, localRotationValue, localScaleValue);
                return parentValue == null ? local : parentValue.localToWorldMatrix * local;
            }
        }

        // The inverse of localToWorldMatrix: undo the move, then the rotation, then the scale.
        public Matrix4x4 worldToLocalMatrix
        {
            get
            {
                Vector3 s = localScaleValue;
                Matrix4x4 local = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1f / s.x, 1f / s.y, 1f / s.z))
                    * Matrix4x4.TRS(Vector3.zero, Quaternion.Inverse(localRotationValue), Vector3.one)
                    * Matrix4x4.TRS(-localPositionValue, Quaternion.identity, Vector3.one);
                return parentValue == null ? local : local * parentValue.worldToLocalMatrix;
            }
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = localPositionValue + localRotationValue * Multiply(localScaleValue, position);
            return parentValue == null ? p : parentValue.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = parentValue == null ? position : parentValue.InverseTransformPoint(position);
            return Divide(Quaternion.Inverse(localRotationValue) * (p - localPositionValue), localScaleValue);
        }

        public Vector3 TransformVector(Vector3 vector)
        {
            Vector3 v = localRotationValue * Multiply(localScaleValue, vector);
            return parentValue == null ? v : parentValue.TransformVector(v);
        }

        public void Rotate(Vector3 eulers)
        {
            Rotate(eulers, Space.Self);
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion turn = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self)
                localRotationValue = localRotationValue * turn;
            else
                rotation = turn * rotation;
        }

        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z));
        }

        static Vector3 Multiply(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }
    }
}
