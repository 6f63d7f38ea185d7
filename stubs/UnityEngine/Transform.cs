// Plain stand-in for the game engine: Transform, the parent/child tree with world and local placement.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps local placement and a child list per transform, deriving world values by walking up
    /// parents; SetParent updates both ends of the link and reruns activation when the move changes
    /// it.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        private Transform Parent;
        internal readonly List<Transform> Children = new List<Transform>();

        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return Parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { return Parent == null ? this : Parent.root; }
        }

        public int childCount
        {
            get { return Children.Count; }
        }

        public Vector3 lossyScale
        {
            get { return Parent == null ? localScale : Vector3.Scale(Parent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return Parent == null ? localPosition : Parent.TransformPoint(localPosition); }
            set { localPosition = Parent == null ? value : Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return Parent == null ? localRotation : Parent.rotation * localRotation; }
            set { localRotation = Parent == null ? value : Quaternion.Inverse(Parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        /// <summary>
        /// Scales by this transform's own localScale only, so position ignores scale above the
        /// immediate parent, unlike Unity, which applies the whole hierarchy's scale.
        /// </summary>
        public Vector3 TransformPoint(Vector3 point)
        {
            return position + rotation * Vector3.Scale(localScale, point);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (point - position);
            return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        /// <summary>
        /// Leaves localScale as it was even when world placement stays, unlike Unity, which also
        /// adjusts local scale to keep world scale.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            bool wasActive = GO != null && GO.activeInHierarchy;
            Parent?.Children.Remove(this);
            Parent = newParent;
            Parent?.Children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
            if (GO != null && GO.activeInHierarchy != wasActive)
            {
                if (wasActive) Engine.Deactivate(GO); else Engine.Activate(GO);
            }
        }

        internal void DetachRaw()
        {
            Parent?.Children.Remove(this);
            Parent = null;
        }

        internal void AttachRaw(Transform newParent)
        {
            Parent = newParent;
            newParent.Children.Add(this);
        }

        public Transform GetChild(int index)
        {
            return Children[index];
        }

        /// <summary>
        /// Finds a direct child by name, inactive ones included; "a/b" walks down a path.
        /// </summary>
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.Children)
                {
                    if (child.name == part && !child.IsDestroyed)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(Children).GetEnumerator();
        }

        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * Quaternion.Euler(eulers);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle));
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void SetPositionAndRotation(Vector3 newPosition, Quaternion newRotation)
        {
            position = newPosition;
            rotation = newRotation;
        }
    }
}
