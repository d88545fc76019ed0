/*
 * Names a pile location by type and index instead of by card; Mode accepts it in place of a Card.
 */
using UnityEngine;

public class SpotCard
{
    public SpotCard(TypePile.PileType pileType, int position = 0)
    {
        this.pileType = pileType;
        this.position = position;
    }

    public TypePile.PileType pileType { get; set; }
    public int position { get; set; }
}
