// Stand-in for Unity: a transform with a parent, children and local placement; world = parent's world x local.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Transform : Component
    {
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        private Transform parentTransf;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get { return parentTransf; } }

        public Vector3 lossyScale
        {
            // Scales multiply per axis and ignore the rotations between, so under a rotated parent
            // with non-uniform scale this differs from Unity's lossyScale.
            get { return parentTransf == null ? localScale : Vector3.Scale(parentTransf.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return parentTransf == null ? localPosition : parentTransf.TransformPoint(localPosition); }
            set { localPosition = parentTransf == null ? value : parentTransf.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransf == null ? localRotation : parentTransf.rotation * localRotation; }
            set { localRotation = parentTransf == null ? value : Quaternion.Inverse(parentTransf.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            return position + rotation * Vector3.Scale(lossyScale, point);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var scale = lossyScale;
            var local = Quaternion.Inverse(rotation) * (point - position);
            return new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;

            if (parentTransf != null) parentTransf.children.Remove(this);
            parentTransf = parent;
            if (parent != null) parent.children.Add(this);

            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var parentScale = parent == null ? Vector3.one : parent.lossyScale;
                localScale = new Vector3(scale.x / parentScale.x, scale.y / parentScale.y, scale.z / parentScale.z);
            }
        }
    }
}
