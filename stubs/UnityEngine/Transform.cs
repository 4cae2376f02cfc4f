// Part of a plain stand-in for the Unity engine: Transform and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = Vector3.one;
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => parentT == null ? lp : parentT.TransformPoint(lp);
            set => lp = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT == null ? lr : parentT.rotation * lr;
            set => lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        /// <summary>
        /// Scales are multiplied axis by axis, ignoring the parents' rotations, whereas Unity's
        /// lossyScale comes from the world matrix and differs under rotated non-uniform scale.
        /// </summary>
        public Vector3 lossyScale => parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls);
        public Vector3 right => rotation * Vector3.right;

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void Rotate(Vector3 eulers) => lr = lr * Quaternion.Euler(eulers);

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = Quaternion.Inverse(rotation) * (p - position);
            return Divide(v, lossyScale);
        }
        static Vector3 Divide(Vector3 v, Vector3 s) =>
            new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if ((object)p != null && p.destroyed) p = null;
            if (ReferenceEquals(p, parentT)) return;
            for (var t = p; t != null; t = t.parentT) if (ReferenceEquals(t, this)) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                ls = p == null ? ws : Divide(ws, p.lossyScale);
            }
            Engine.SyncTree(go);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// These fields move or size nothing here, unlike Unity, where setting anchoredPosition or
        /// sizeDelta changes the RectTransform's placement.
        /// </summary>
        public Vector2 anchoredPosition, sizeDelta = new Vector2(100f, 100f);
    }
}
