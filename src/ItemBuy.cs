/*
 * Describes one store purchase as event data; GetSprite loads its image by pathImage from the
 * Resources folder Sprites/Store/Money.
 */
using UnityEngine;

public class ItemBuy:System.EventArgs {
    public string id { get; set; }
    public int amount4Buy { get; set; }
    public string pathImage { get; set; }
    public int money { get; set; }
    public Sprite GetSprite() {
        return Resources.Load<Sprite>("Sprites/Store/Money/"+pathImage);
    }
} 
