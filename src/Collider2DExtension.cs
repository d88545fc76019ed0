/*
 * Measures how much other 2D colliders cover a GameObject's own box. OverlapColliderBoxes scales
 * the BoxCollider2D size by lossyScale, queries Physics2D.OverlapBoxAll around the transform
 * position with zero rotation, and returns one BoxCollisionPercentage per other hit. Each result
 * holds the overlap area divided by the object's own area. BoxCollisionPercentage compares by that
 * fraction so results can be sorted.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public static class Collider2DExtension
{

    public static List<BoxCollisionPercentage> OverlapColliderBoxes(this GameObject gameObject)
    {
        BoxCollider2D gameObjectCollider2D = gameObject.GetComponent<BoxCollider2D>();
        Transform gameObjectTransform = gameObject.transform;
        // World size is collider size times lossy scale; collider offset and rotation are not
        // applied, so the box is centred on the transform.
        Vector2 gameObjectSize = new Vector2(gameObjectCollider2D.size.x * gameObjectTransform.lossyScale.x, gameObjectCollider2D.size.y * gameObjectTransform.lossyScale.y);

        Collider2D[] collider2Ds = Physics2D.OverlapBoxAll(new Vector2(gameObjectTransform.position.x, gameObjectTransform.position.y),
                                   gameObjectSize, 0);

        float posX = gameObject.transform.position.x - gameObjectSize.x / 2;
        float posY = gameObject.transform.position.y - gameObjectSize.y / 2;

        Rect rect = new Rect(posX, posY, gameObjectSize.x, gameObjectSize.y);
        // Computed before the loop, which reuses gameObjectSize for each hit's size, so the
        // divisor stays the object's own area.
        float areaObjectMain = gameObjectSize.x * gameObjectSize.y;

        List<BoxCollisionPercentage> boxCollisionPercentages = new List<BoxCollisionPercentage>();

        for (int i = 0; collider2Ds.Length > i; i++)
        {
            // OverlapBoxAll also returns the object's own collider, which would always score 1.
            if (collider2Ds[i].gameObject.Equals(gameObject))
            {
                continue;
            }

            // Every hit must carry a BoxCollider2D, otherwise GetComponent returns null and this
            // throws.
            Vector2 size = collider2Ds[i].gameObject.GetComponent<BoxCollider2D>().size;
            gameObjectSize = new Vector2(size.x * collider2Ds[i].transform.lossyScale.x, size.y * collider2Ds[i].transform.lossyScale.y);

            float iposX = collider2Ds[i].transform.position.x - gameObjectSize.x / 2;
            float iposY = collider2Ds[i].transform.position.y - gameObjectSize.y / 2;

            Rect rectAux = new Rect(iposX, iposY, gameObjectSize.x, gameObjectSize.y);


            // Example: own box 2x1, neighbour covering a 1x1 part gives 1 / 2 = 0.5.
            boxCollisionPercentages.Add(new BoxCollisionPercentage(
                                    collider2Ds[i].gameObject,
                                    MathfHelper.AreaOverlapRect(rect, rectAux) / areaObjectMain));
        }

        return boxCollisionPercentages;
    }
}

public class BoxCollisionPercentage : IComparable<BoxCollisionPercentage>

{
    public BoxCollisionPercentage(GameObject gameObject, float areaPercentage)
    {
        this.gameObject = gameObject;
        this.areaPercentage = areaPercentage;
    }

    public GameObject gameObject { get; set; }

    public float areaPercentage { get; set; }

    /// <summary>
    /// Ascending order by area fraction, so List.Sort places the least-covered object first and the
    /// most-covered last.
    /// </summary>
    public int CompareTo(BoxCollisionPercentage other)
    {
        if (areaPercentage > other.areaPercentage)
        {
            return 1;
        }
        if (areaPercentage < other.areaPercentage)
        {
            return -1;
        }
        else
        {
            return 0;
        }
    }

    public override string ToString()
    {
        // Fraction is scaled by 100 for display, e.g. 0.5 prints as 50%.
        return "Name :" + gameObject.name + "\tPercentage(%) :" + areaPercentage * 100 + "%";
    }
}
