/*
 * Destroys every child GameObject and returns the transform for chaining; Unity removes them at
 * frame end.
 */
using UnityEngine;

public static class TransformExtension
{
    public static Transform Clear(this Transform transform)
    {
        foreach (Transform child in transform)
        {
            GameObject.Destroy(child.gameObject);
        }

        return transform;
    }
}
