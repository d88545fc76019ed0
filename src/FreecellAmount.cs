/*
 * Plain data holder for two ints, a double and a bool result.
 */
using UnityEngine;

public class FreecellAmount 
{
    public int freeCells { get; set; }
    public int emptyBoards { get; set; }
    public double cantCards { get; set; }
    public bool result { get; set; }
}
