// Stand-in for Unity's Transform: a pose kept relative to its parent, composed into world space.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Vector3 localPosition;
        Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        Transform parentValue;
        internal List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get { return parentValue is null ? localPosition : parentValue.TransformPoint(localPosition); }
            set { localPosition = parentValue is null ? value : parentValue.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentValue is null ? localRotation : parentValue.rotation * localRotation; }
            set { localRotation = parentValue is null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        Vector3 lossyScale { get { return parentValue is null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); } }

        /// <summary>Setting the parent keeps the world pose.</summary>
        public Transform parent
        {
            get { return parentValue; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                if (parentValue is object) parentValue.children.Remove(this);
                parentValue = value;
                if (value is object) value.children.Add(this);
                position = p;
                rotation = r;
                if (Host.building == 0) Host.SyncTree(this);
            }
        }

        public Transform root { get { return parentValue is null ? this : parentValue.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// Unity's Find also takes a path such as "a/b" and walks down through each named child.
        /// This stub only compares the whole string with the names of direct children, so a path
        /// finds nothing.
        /// </summary>
        public Transform Find(string childName)
        {
            foreach (Transform t in children) if (t.name == childName) return t;
            return null;
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
        }

        public void LookAt(Transform target) { LookAt(target.position); }

        public void LookAt(Vector3 point)
        {
            Vector3 dir = point - position;
            if (dir.magnitude > 1e-5f) rotation = Quaternion.LookRotation(dir, Vector3.up);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }
}
