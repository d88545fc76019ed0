/*
 * Fills, once, a static map from each consumable type to its store entries. There are three Money
 * entries, each pairing a purchase id with a coin amount (100, 500, 1000), an amount4Buy value and
 * a sprite name for ItemBuy.GetSprite, plus one noAds entry that carries only an id.
 */
using System.Collections.Generic;

public class ConsumablesHelper
{
    public static Dictionary<ConsumableType, List<ItemBuy>> consumables;

    static ConsumablesHelper()
    {
        var dictionary = new Dictionary<ConsumableType, List<ItemBuy>>();

        dictionary.Add(ConsumableType.Money, new List<ItemBuy>() { new ItemBuy() { id = "com.evlerio.games.solitaire.iap.100coins", money = 100, amount4Buy = 1 , pathImage = "50"},

            new ItemBuy(){ id = "com.evlerio.games.solitaire.iap.500coins",money =500,amount4Buy = 3, pathImage = "150"},

            new ItemBuy(){id = "com.evlerio.games.solitaire.iap.1000coins",money =1000,amount4Buy = 6, pathImage = "300"}
        });
        dictionary.Add(ConsumableType.noAds, new List<ItemBuy>() { new ItemBuy() { id = "com.evlerio.games.solitaire.iap.noads" } });

        consumables = dictionary;
    }
}
