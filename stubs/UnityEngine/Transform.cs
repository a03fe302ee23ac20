// Stands in for UnityEngine.Transform: the hierarchy and its local/world math.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTr;
        Vector3 localPos = Vector3.zero;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        internal Transform()
        {
        }

        internal void CopyLocal(Transform src, Transform parent)
        {
            localPos = src.localPos;
            localRot = src.localRot;
            localScl = src.localScl;
            parentTr = parent;
            if (parent != null)
                parent.children.Add(this);
        }

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Quaternion localRotation
        {
            get { return localRot; }
            set { localRot = value; }
        }

        public Vector3 localScale
        {
            get { return localScl; }
            set { localScl = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRot.eulerAngles; }
            set { localRot = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return parentTr == null ? localPos : parentTr.TransformPoint(localPos); }
            set { localPos = parentTr == null ? value : parentTr.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTr == null ? localRot : parentTr.rotation * localRot; }
            set { localRot = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        /// <summary>
        /// Multiplies the scales axis by axis and ignores rotation; Unity derives lossyScale from
        /// the world matrix, so the two differ under a rotated parent with unequal scales.
        /// </summary>
        public Vector3 lossyScale
        {
            get { return parentTr == null ? localScl : Vector3.Scale(parentTr.lossyScale, localScl); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localPos + localRot * Vector3.Scale(localScl, point);
            return parentTr == null ? p : parentTr.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = parentTr == null ? point : parentTr.InverseTransformPoint(point);
            p = Quaternion.Inverse(localRot) * (p - localPos);
            return new Vector3(p.x / localScl.x, p.y / localScl.y, p.z / localScl.z);
        }

        public void LookAt(Vector3 worldPosition)
        {
            LookAt(worldPosition, Vector3.up);
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir != Vector3.zero)
                rotation = Quaternion.LookRotation(dir, worldUp);
        }

        public Transform parent
        {
            get { return parentTr; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == parentTr)
                return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (parentTr != null)
                parentTr.children.Remove(this);
            parentTr = parent;
            if (parent != null)
            {
                parent.children.Add(this);
                SetInScene(parent.gameObject.inScene);
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
                localScl = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            }
            gameObject.Refresh();
        }

        void SetInScene(bool value)
        {
            gameObject.inScene = value;
            foreach (Transform child in children)
                child.SetInScene(value);
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetAsLastSibling()
        {
            // A root Transform keeps its place here, while Unity moves a root object to the end of
            // its scene's root order.
            if (parentTr != null)
            {
                parentTr.children.Remove(this);
                parentTr.children.Add(this);
            }
        }

        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                t = t.children.Find(c => c.gameObject.name == part);
                if (t == null)
                    return null;
            }
            return t;
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }
    }
}
