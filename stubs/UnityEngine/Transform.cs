// Stand-in for the Unity engine: Transform (hierarchy, local and world position, rotation and scale).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 lpos;
        Quaternion lrot = Quaternion.identity;
        Vector3 lscale = Vector3.one;

        public Vector3 localPosition { get => lpos; set => lpos = value; }
        public Quaternion localRotation { get => lrot; set => lrot = value; }
        public Vector3 localScale { get => lscale; set => lscale = value; }
        public Vector3 localEulerAngles { get => lrot.eulerAngles; set => lrot = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => parentT == null ? lpos : parentT.TransformPoint(lpos);
            set => lpos = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT == null ? lrot : parentT.rotation * lrot;
            set => lrot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentT == null ? lscale : Vector3.Scale(parentT.lossyScale, lscale);

        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = lpos + lrot * Vector3.Scale(lscale, p);
            return parentT == null ? v : parentT.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(lrot) * ((parentT == null ? p : parentT.InverseTransformPoint(p)) - lpos);
            return new Vector3(Div(v.x, lscale.x), Div(v.y, lscale.y), Div(v.z, lscale.z));
        }
        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        // src turns joints in Space.Self only.
        public void Rotate(Vector3 eulers, Space relativeTo) => lrot = lrot * Quaternion.Euler(eulers);
        public void Rotate(Vector3 axis, float angle) => lrot = lrot * Quaternion.AngleAxis(angle, axis);


        // Hierarchy
        public Transform parent { get => parentT; set => SetParent(value, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == this || p == parentT) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            Engine.ChangeActivity(go, () =>
            {
                parentT?.children.Remove(this);
                parentT = p;
                p?.children.Add(this);
            });
            if (!worldPositionStays) return;
            position = wp;
            rotation = wr;
            Vector3 ps = p == null ? Vector3.one : p.lossyScale;
            lscale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
        }
        public int childCount => children.Count;
        /// <summary>
        /// A bad index throws the list's ArgumentOutOfRangeException here, where Unity throws its
        /// own out-of-bounds exception.
        /// </summary>
        public Transform GetChild(int index) => children[index];
    }
}
