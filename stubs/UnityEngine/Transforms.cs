// Stands in for the Unity engine: Transform and RectTransform as a real tree with plain-value geometry.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentT;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Transform parent { get => parentT; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                var m = Matrix4x4.TRS(localPosition, localRotation, localScale);
                return parentT is null ? m : parentT.localToWorldMatrix * m;
            }
        }

        public void SetParent(Transform p) => SetParent(p, true);

        /// <summary>
        /// worldPositionStays is ignored here and local position, rotation and scale are kept as
        /// they are, unlike Unity, which with true recomputes them to keep the world placement.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (parentT == (object)p)
                return;
            if (parentT is null)
                GameObject.roots.Remove(gameObject);
            else
                parentT.children.Remove(this);
            parentT = p;
            if (p is null)
            {
                if (!gameObject.destroyed)
                    GameObject.roots.Add(gameObject);
            }
            else
                p.children.Add(this);
            gameObject.SyncTree();
        }

        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                var next = t.children.Find(c => c.name == part);
                if (next is null)
                {
                    // On a prefab placeholder, a missing path part is made as a new child, where
                    // Unity's Find returns null.
                    if (!t.gameObject.fromPrefab)
                        return null;
                    next = new GameObject(part) { fromPrefab = true }.transform;
                    next.SetParent(t, false);
                }
                t = next;
            }
            return t;
        }

        public int GetSiblingIndex() => parentT is null ? 0 : parentT.children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            if (parentT is null)
                return;
            var list = parentT.children;
            list.Remove(this);
            list.Insert(System.Math.Clamp(index, 0, list.Count), this);
        }

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        internal virtual void CopyTo(Transform t)
        {
            t.localPosition = localPosition;
            t.localScale = localScale;
            t.localRotation = localRotation;
        }
    }

    // Anchors and pivot are kept as set; anchoredPosition is the local position's x and y.
    public sealed class RectTransform : Transform
    {
        // Placeholders have no art; 200 x 200 is large enough for the overlap tests of a card on a topic.
        public Vector2 sizeDelta = new Vector2(200, 200);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);

        public void GetWorldCorners(Vector3[] corners)
        {
            var r = rect;
            var m = localToWorldMatrix;
            corners[0] = m.MultiplyPoint(new Vector3(r.xMin, r.yMin));
            corners[1] = m.MultiplyPoint(new Vector3(r.xMin, r.yMax));
            corners[2] = m.MultiplyPoint(new Vector3(r.xMax, r.yMax));
            corners[3] = m.MultiplyPoint(new Vector3(r.xMax, r.yMin));
        }

        internal override void CopyTo(Transform t)
        {
            base.CopyTo(t);
            var r = (RectTransform)t;
            r.sizeDelta = sizeDelta;
            r.pivot = pivot;
            r.anchorMin = anchorMin;
            r.anchorMax = anchorMax;
        }
    }
}
