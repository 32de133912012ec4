// Part of the Unity engine stand-in: Transform (hierarchy, local and world placement).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public Vector3 position
        {
            get { return ReferenceEquals(parentTransform, null) ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = ReferenceEquals(parentTransform, null) ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return ReferenceEquals(parentTransform, null) ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = ReferenceEquals(parentTransform, null) ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 lossyScale { get { return ReferenceEquals(parentTransform, null) ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

        public Vector3 up
        {
            get { return Quaternion.Rotate(rotation, Vector3.up); }
            set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
        }

        public Vector3 forward { get { return Quaternion.Rotate(rotation, Vector3.forward); } }

        /// <summary>
        /// Rotates about an axis given in local space.
        /// </summary>
        public void Rotate(Vector3 axis, float angle)
        {
            localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        }

        /// <summary>
        /// The children, in order.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        /// <summary>
        /// TransformPoint and InverseTransformPoint are internal here, while Unity makes both
        /// public, so code outside this assembly cannot call them.
        /// </summary>
        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPosition + Quaternion.Rotate(localRotation, Vector3.Scale(localScale, p));
            return ReferenceEquals(parentTransform, null) ? local : parentTransform.TransformPoint(local);
        }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = ReferenceEquals(parentTransform, null) ? p : parentTransform.InverseTransformPoint(p);
            q = Quaternion.Rotate(Quaternion.Inverse(localRotation), q - localPosition);
            return new Vector3(q.x / localScale.x, q.y / localScale.y, q.z / localScale.z);
        }

        /// <summary>
        /// SetParent is internal here and has no one-argument overload; in Unity, SetParent(parent)
        /// and SetParent(parent, worldPositionStays) are both public.
        /// </summary>
        internal void SetParent(Transform value, bool worldPositionStays)
        {
            if (ReferenceEquals(value, parentTransform))
            {
                return;
            }
            GameObject go = gameObject;
            bool was = go.activeInHierarchy;
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            if (!ReferenceEquals(parentTransform, null))
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = value;
            if (!ReferenceEquals(value, null))
            {
                value.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = ReferenceEquals(value, null) ? Vector3.one : value.lossyScale;
                localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            }
            if (!go.destroyed)
            {
                Messages.HierarchyChanged(go, was);
            }
        }
    }
}
