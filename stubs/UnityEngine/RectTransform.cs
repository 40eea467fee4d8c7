// Stand-in for UnityEngine.RectTransform (Unity UI): a Transform with a rectangle placed by anchors, pivot, size and anchored position.
namespace UnityEngine
{
    /// <summary>
    /// Unity's rules: the anchors are fractions of the parent's rect; the rect's size is the anchors' span plus sizeDelta;
    /// anchoredPosition is the pivot's place relative to the anchor reference point (the anchors blended by the pivot).
    /// The stand-in keeps localPosition (Transform) as the truth and derives anchoredPosition from it, so both always agree.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        Rect ParentRect()
        {
            RectTransform p = parent as RectTransform;
            return p != null ? p.rect : new Rect(0f, 0f, 0f, 0f);
        }

        Vector2 AnchorReference()
        {
            Rect p = ParentRect();
            return new Vector2(p.x + p.width * (anchorMin.x + (anchorMax.x - anchorMin.x) * pivot.x),
                               p.y + p.height * (anchorMin.y + (anchorMax.y - anchorMin.y) * pivot.y));
        }

        public Vector2 anchoredPosition
        {
            get { Vector3 lp = localPosition; Vector2 r = AnchorReference(); return new Vector2(lp.x - r.x, lp.y - r.y); }
            set { Vector2 r = AnchorReference(); localPosition = new Vector3(r.x + value.x, r.y + value.y, localPosition.z); }
        }

        /// <summary>The rectangle in this object's local space (its pivot at the origin).</summary>
        public Rect rect
        {
            get
            {
                Rect p = ParentRect();
                float w = p.width * (anchorMax.x - anchorMin.x) + sizeDelta.x;
                float h = p.height * (anchorMax.y - anchorMin.y) + sizeDelta.y;
                return new Rect(-pivot.x * w, -pivot.y * h, w, h);
            }
        }
    }
}
