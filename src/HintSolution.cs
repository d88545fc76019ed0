/*
 * Holds one candidate hint move: its source and target piles, cards and scene objects, the index
 * where the moved run starts, and the score used for ranking.
 */
using System.Collections.Generic;
using UnityEngine;

public class HintSolution {
    public GameObject fromCardObject { get; set; }
    public GameObject toCardObject { get; set; }
    public int fromIndex { get; set; }
    public int value;
    public SpotCard spot {get;set;}
    public List<Card> fromListCards { get; set; }
    public List<Card> toListCards { get; set; }
    public TypePile.PileType fromType { get; set; }
    public TypePile.PileType toType { get; set; }
    public Card fromCard { get; set; }
    public Card toCard { get; set; }
}
