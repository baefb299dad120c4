// Stand-in for Unity's Transform, RectTransform and RectTransformUtility.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        internal virtual void CopyFrom(Transform o)
        {
            localPos = o.localPos;
            localRot = o.localRot;
            localScl = o.localScl;
            parentT = o.parentT;
            children = o.children;
            foreach (Transform c in children)
                c.parentT = this;
            if (!(parentT is null))
                parentT.children[parentT.children.FindIndex(t => ReferenceEquals(t, o))] = this;
        }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        internal Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }

        public Vector3 position
        {
            get { return parentT is null ? localPos : parentT.TransformPoint(localPos); }
            set { localPos = parentT is null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentT is null ? localRot : parentT.rotation * localRot; }
            set { localRot = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        internal Vector3 lossyScale { get { return parentT is null ? localScl : Vector3.Scale(parentT.lossyScale, localScl); } }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        internal Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }

        internal Transform root { get { return parentT is null ? this : parentT.root; } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 wp = position;
            Quaternion wr = rotation;
            Vector3 ws = lossyScale;
            if (parentT is null)
                Runtime.RemoveRef(Runtime.roots, gameObject);
            else
                Runtime.RemoveRef(parentT.children, this);
            parentT = p;
            if (p is null)
                Runtime.roots.Add(gameObject);
            else
                p.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = p is null ? Vector3.one : p.lossyScale;
                localScl = new Vector3(ps.x == 0 ? 0 : ws.x / ps.x, ps.y == 0 ? 0 : ws.y / ps.y, ps.z == 0 ? 0 : ws.z / ps.z);
            }
            Runtime.Refresh(gameObject);
        }

        /// <summary>
        /// relativeTo is ignored and the turn is always applied about a world axis, which matches
        /// Unity for Space.World, the only value here.
        /// </summary>
        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        internal override void CopyFrom(Transform o)
        {
            base.CopyFrom(o);
            if (o is RectTransform r)
                sizeDelta = r.sizeDelta;
        }

        /// <summary>
        /// Here this is just localPosition's x and y; Unity measures it from the anchor reference
        /// point.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// Ignores the camera, treats the screen point as a world point and always returns true.
        /// Unity projects through the camera and returns false when the ray misses the rectangle's
        /// plane.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }
}
