/*
 * Keeps the current mode and a map from spot objects to their SpotCard data. It asks the mode's
 * validation rules whether a card can be taken, or placed on a card or spot. DeckSpotLoad must run
 * first, because FindMovement and IsCorrectMovement read the mode that it stores.
 */
using System.Collections.Generic;
using UnityEngine;

public static class HintHelper
{
    private static Dictionary<TypePile.PileType, object> deckProperties;
    private static Mode mode;
    public static Dictionary<GameObject, SpotCard> deckSpot;
    private static Dictionary<TypePile.PileType, List<GameObject>> deckSpotView;        

    public static Dictionary<GameObject, SpotCard> DeckSpotLoad(Dictionary<TypePile.PileType, List<GameObject>> deckSpotViewAux, Mode modeAux)
    {
        mode = modeAux;
        deckProperties = DeckExtension.GetPropertiesByPileTypeAttribute(mode.deck);
        deckSpot = new Dictionary<GameObject, SpotCard>();
        deckSpotView = deckSpotViewAux;

        foreach (KeyValuePair<TypePile.PileType, List<GameObject>> pair in deckSpotView)
        {
            for (int i = 0; i < pair.Value.Count; i++)
            {
                if (pair.Value[i] != null)
                {
                    // Null slots are skipped. Each object must carry a SpotCardView, and an object
                    // listed twice makes Add throw.
                    deckSpot.Add(pair.Value[i], pair.Value[i].GetComponent<SpotCardView>().spotCard);
                }
            }
        }
        return deckSpot;
    }

    public static List<Pile> CastListPile(object element)
    {
        if (element.GetType() == typeof(List<Pile>))
        {
            return element as List<Pile>;
        }
        // Anything other than an exact List<Pile> is wrapped as a single pile; an element that is
        // not a Pile yields a list holding one null.
        return new List<Pile>() { element as Pile };
    }

    public static bool FindMovement(Card card)
    {
        var deckInformation = ModeHelper.DeckInformation(mode.deck, card, null);
        return mode.ValidationRules().TakeRule(card, deckInformation.origin, deckInformation.pileTypeOrigin, mode.deck);            
    }
    
    public static bool IsCorrectMovement(Card cardTo, object underCard)
    {
        // underCard may be a Card or a SpotCard; for a spot this cast gives null, while
        // DeckInformation still resolves the target pile from the spot.
        Card card = underCard as Card;
        var deckRelationShipInformation = ModeHelper.DeckInformation(mode.deck, cardTo, underCard);
        return mode.ValidationRules().AddRule(cardTo, deckRelationShipInformation.origin, card, deckRelationShipInformation.destiny, deckRelationShipInformation.pileTypeDestiny, mode.deck);
    }
}
