// Stand-in for Unity's 2D physics queries: BoxCollider2D boxes (no rotation) and the overlap tests
// over the enabled boxes of active objects, sorted by increasing Z as Unity's are.
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal Rect WorldBox
        {
            get
            {
                Vector3 s = transform.lossyScale, p = transform.position;
                float w = Mathf.Abs(size.x * s.x), h = Mathf.Abs(size.y * s.y);
                return new Rect(p.x + offset.x * s.x - w / 2, p.y + offset.y * s.y - h / 2, w, h);
            }
        }
    }

    public static class Physics2D
    {
        static Collider2D[] Overlap(Rect area)
        {
            return Object.FindObjectsOfType<BoxCollider2D>().Where(b => b.enabled).Where(b =>
            {
                Rect r = b.WorldBox;
                return r.xMin <= area.xMax && area.xMin <= r.xMax && r.yMin <= area.yMax && area.yMin <= r.yMax;
            }).OrderBy(b => b.transform.position.z).ToArray<Collider2D>();
        }

        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            return Overlap(new Rect(point.x, point.y, 0, 0));
        }

        // The angle is taken as 0.
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle)
        {
            return Overlap(new Rect(point.x - size.x / 2, point.y - size.y / 2, size.x, size.y));
        }
    }
}
