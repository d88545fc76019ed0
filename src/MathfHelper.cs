/*
 * Intersection area of two axis-aligned rectangles. Example: x ranges [0,2] and [1,3] overlap by
 * min(2,3) - max(0,1) = 1; disjoint ranges clamp to 0.
 */
using UnityEngine;

public static class MathfHelper
{
    public static float AreaOverlapRect(Rect rect1, Rect rect2)
    {
        float XOverlap = Mathf.Max(0, Mathf.Min(rect1.x + rect1.width, rect2.x + rect2.width) - Mathf.Max(rect1.x, rect2.x));
        float YOverlap = Mathf.Max(0, Mathf.Min(rect1.y + rect1.height, rect2.y + rect2.height) - Mathf.Max(rect1.y, rect2.y));
        float overlapArea = XOverlap * YOverlap;
        return Mathf.Abs(overlapArea);
    }
}
