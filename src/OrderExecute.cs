/*
 * Plain data holder pairing a card with one pile type and a list of target pile types.
 */
using System.Collections.Generic;
using UnityEngine;

public class OrderExecute
{
    public OrderExecute()
    {
    }

    public Card card { get; set; }
    public TypePile.PileType type { get; set; }

    public List<TypePile.PileType> toTypes { get; set; }
}
