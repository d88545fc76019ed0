/*
 * Attribute carrying one TypePile.PileType, kept in the public pileType field.
 */
using UnityEngine;

public class PileTypeAttribute : System.Attribute
{
    public TypePile.PileType pileType;
    public PileTypeAttribute(TypePile.PileType pileType)
    {
        this.pileType = pileType;
    }
    
}
