/*
 * Plain data holder for four float values, with no behaviour.
 */
using UnityEngine;

public class FormatPositions 
{
    public float moveX { get; set; }
    public float moveY { get; set; }
    public float x { get; set; }
    public float y { get; set; }
}
