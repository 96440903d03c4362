// Stand-in for the Unity engine (not the real thing): the Transform hierarchy with TRS maths.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform m_Parent;
        internal Vector3 lp = Vector3.zero, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;

        public Transform parent { get => m_Parent; set => SetParent(value, true); }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent) return;
            for (var t = p; t != null; t = t.m_Parent)
                if (t == this) { Debug.LogError("SetParent: a transform cannot be parented under itself or a child"); return; }
            Vector3 wp = position, wsc = lossyScale; Quaternion wr = rotation;
            SetParentRaw(p);
            if (worldPositionStays)
            {
                rotation = wr; position = wp;
                Vector3 ps = p != null ? p.lossyScale : Vector3.one;
                ls = new Vector3(Div(wsc.x, ps.x), Div(wsc.y, ps.y), Div(wsc.z, ps.z));
            }
            Engine.Refresh(gameObject);
        }
        internal void SetParentRaw(Transform p)
        {
            m_Parent?.children.Remove(this);
            m_Parent = p;
            p?.children.Add(this);
        }
        static float Div(float a, float b) => b == 0f ? a : a / b;

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = Quaternion.Normalize(value); }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => m_Parent == null ? lp : m_Parent.TransformPoint(lp);
            set => lp = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => m_Parent == null ? lr : m_Parent.rotation * lr;
            set => lr = Quaternion.Normalize(m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value);
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => m_Parent == null ? ls : Vector3.Scale(m_Parent.lossyScale, ls);

        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p)
        {
            for (var t = this; t != null; t = t.m_Parent) p = t.lr * Vector3.Scale(t.ls, p) + t.lp;
            return p;
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (m_Parent != null) p = m_Parent.InverseTransformPoint(p);
            p = Quaternion.Inverse(lr) * (p - lp);
            return new Vector3(Div(p.x, ls.x), Div(p.y, ls.y), Div(p.z, ls.z));
        }

        public int childCount => children.Count;
        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException, unlike Unity, which
        /// throws a UnityException.
        /// </summary>
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => new List<Transform>(children).GetEnumerator();
    }
}
