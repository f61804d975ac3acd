// Stand-in for the engine's transforms (UnityEngine.Transform, RectTransform): local and world pose, parenting that keeps the world pose, children; anchoredPosition kept as its own plain value.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = Vector3.one;
        internal Transform par;
        internal readonly List<Transform> kids = new List<Transform>();

        internal Transform()
        {
        }

        public Vector3 localPosition
        {
            get => lp;
            set => lp = value;
        }

        public Quaternion localRotation
        {
            get => lr;
            set => lr = value;
        }

        public Vector3 localScale
        {
            get => ls;
            set => ls = value;
        }

        public Vector3 position
        {
            get => par == null ? lp : par.TransformPoint(lp);
            set => lp = par == null ? value : par.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => par == null ? lr : par.rotation * lr;
            set => lr = par == null ? value : Quaternion.Inverse(par.rotation) * value;
        }

        /// <summary>
        /// Multiplies scales axis by axis, ignoring rotation; Unity derives lossyScale from the
        /// world matrix, so results differ under a rotated, non-uniformly scaled parent.
        /// </summary>
        public Vector3 lossyScale => par == null ? ls : Vector3.Scale(par.lossyScale, ls);

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = lp + lr * Vector3.Scale(ls, p);
            return par == null ? v : par.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(lr) * ((par == null ? p : par.InverseTransformPoint(p)) - lp);
            return new Vector3(ls.x == 0f ? 0f : v.x / ls.x, ls.y == 0f ? 0f : v.y / ls.y, ls.z == 0f ? 0f : v.z / ls.z);
        }

        public Transform parent
        {
            get => par;
            set => SetParent(value, true);
        }

        public Transform root => par == null ? this : par.root;

        public int childCount => kids.Count;

        public Transform GetChild(int index) => kids[index];

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            p = IsNull(p) ? null : p;
            for (Transform t = p; t != null; t = t.par)
            {
                if (t == this)
                {
                    return;
                }
            }
            if (ReferenceEquals(p, par))
            {
                return;
            }
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool before = go.activeInHierarchy;
            par?.kids.Remove(this);
            par = p;
            p?.kids.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                ls = new Vector3(ps.x == 0f ? 0f : scale.x / ps.x, ps.y == 0f ? 0f : scale.y / ps.y, ps.z == 0f ? 0f : scale.z / ps.z);
            }
            if (before != go.activeInHierarchy)
            {
                EngineCore.HierarchyChanged(this, !before);
            }
        }

        // A path of child names separated by '/'.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.kids.Find(k => k.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();

        internal virtual void CopyTo(Transform dst)
        {
            dst.lp = lp;
            dst.lr = lr;
            dst.ls = ls;
        }
    }

    public sealed class RectTransform : Transform
    {
        private Vector3 ap;

        internal RectTransform()
        {
        }

        /// <summary>
        /// Setting this leaves localPosition and position unchanged, unlike Unity, where it moves
        /// the transform relative to its anchors.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => new Vector2(ap.x, ap.y);
            set => ap = new Vector3(value.x, value.y, ap.z);
        }

        public Vector3 anchoredPosition3D
        {
            get => ap;
            set => ap = value;
        }

        internal override void CopyTo(Transform dst)
        {
            base.CopyTo(dst);
            if (dst is RectTransform r)
            {
                r.ap = ap;
            }
        }
    }
}
