/*
 * Data for a collection card and its purchasable ItemBlock entries; the card counts as locked
 * until every entry is bought.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemCard{

    public int id { get; set; }

    public string title { get; set; }

    public StyleDeck.StyleCard styleDeck { get; set; }

    public List<ItemBlock> items;

    /// <summary>
    /// A null items list counts as locked, but an empty list yields false because no entry is left
    /// unbought.
    /// </summary>
    public bool block
    {
        get
        {
            if (items == null)
                return true;

            for (int i = 0; i < items.Count; i++)
            {
                if(!items[i].bought) 
                    return true;
            }
            return false;
        }
        
    }



}

public class ItemBlock
{
    public string code { get; set; }
    public string title { get; set; }
    public int cost { get; set; }
    public bool bought { get; set; }
    public string pathImage { get; set; }
}
