/*
 * Pairs one ItemCard with one ItemBlock; plain data with no logic.
 */
using UnityEngine;

public class ItemBlockByCard 
{
    public ItemCard itemCard;
    public ItemBlock itemBlock;

}
