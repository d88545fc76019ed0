/*
 * Uses reflection over a deck's PileTypeAttribute-marked properties to find the card list holding
 * a given card, and the list holding its target card or spot. Each property is either a single
 * Pile or a List<Pile>, and every list found is reported with the pile type from its attribute.
 * Spot targets are resolved by pile type and position instead of by search. TransferCards then
 * moves the found card, together with every card after it, from origin to destiny.
 */
using System.Collections.Generic;
using System.Reflection;

public static class ModeHelper
{
    public static DeckRelationshipInformation DeckInformation(Deck deck, Card cardTo, object underCard = null)
    {        
        // The type check is exact, so only a SpotCard goes to the spot overload. Anything else is
        // tried as a Card, and a non-Card becomes null, which means no target.
        if (underCard != null && underCard.GetType() == typeof(SpotCard))
        {
            return DeckInformation(deck, cardTo, (SpotCard)underCard);
        }
        
        return DeckInformation(deck, cardTo, underCard as Card);
    }

    private static DeckRelationshipInformation DeckInformation(Deck deck, Card cardTo, Card underCard)
    {
        System.Type type = deck.GetType();
        PropertyInfo[] anyPropertyInfo = type.GetProperties();
        DeckRelationshipInformation result = new DeckRelationshipInformation();

        for (int i = 0; i < anyPropertyInfo.Length; i++)
        {
            var attributes = anyPropertyInfo[i].GetCustomAttributes(typeof(PileTypeAttribute), false);

            if (attributes.Length > 0)
            {
                PileTypeAttribute pileTypeAttribute = attributes[0] as PileTypeAttribute;

                // Properties typed exactly List<Pile> are searched pile by pile; any other marked
                // property is read as a single Pile, and as null if it is not one.
                if (anyPropertyInfo[i].PropertyType == typeof(List<Pile>))
                {
                    object value = anyPropertyInfo[i].GetValue(deck,null);
                    List<Pile> deckList = (List<Pile>)value;
                    for (int j = 0; j < deckList.Count; j++)
                    {
                        // The inner loop does not stop on a match; it scans every pile in the list
                        // before the break check below is reached.
                        List<Card> deckListOFCard = FindListOfCard(deckList[j], cardTo);
                        if(deckListOFCard != null)
                        {
                            result.pileTypeOrigin = pileTypeAttribute.pileType;
                            result.origin = deckListOFCard;
                        }
                        if(underCard == null)
                        {
                            continue;
                        }

                        deckListOFCard = FindListOfCard(deckList[j], underCard);
                        if (deckListOFCard != null)
                        {
                            result.pileTypeDestiny = pileTypeAttribute.pileType;
                            result.destiny = deckListOFCard;
                        }
                    }
                    
                }
                else
                {
                    List<Card> origin = FindListOfCard(anyPropertyInfo[i].GetValue(deck, null) as Pile, cardTo);
                    if (origin != null)
                    {
                        result.pileTypeOrigin = pileTypeAttribute.pileType;
                        result.origin = origin;
                    }

                    if (underCard == null)
                    {
                        continue;
                    }
                    
                    List<Card> destiny = FindListOfCard(anyPropertyInfo[i].GetValue(deck, null) as Pile, underCard);
                    if (destiny != null)
                    {
                        result.pileTypeDestiny = pileTypeAttribute.pileType;
                        result.destiny = destiny;
                    }
                }
            }

            // Stops after the first property at which the origin is known and either the target is
            // also found or there is no target. Example: with no underCard, a card found in the
            // second marked property ends the scan there.
            if ((result.origin != null && result.destiny != null)  || (result.origin != null && underCard == null))
            {
                break;
            }
        }

        return result;
    }

    private static DeckRelationshipInformation DeckInformation(Deck deck, Card cardTo, SpotCard underCard)
    {
        // The card's own list is searched with no target, and then the spot's list fills the
        // destiny fields.
        DeckRelationshipInformation result = DeckInformation(deck, cardTo, (Card)null);
        var deckInformation = DeckInformation(deck, underCard);        

        result.destiny = deckInformation.origin;
        result.pileTypeDestiny = deckInformation.pileTypeOrigin;
        return result;
    }

    public static DeckInformation DeckInformation(Deck deck, SpotCard spotCard)
    {
        System.Type type = deck.GetType();
        PropertyInfo[] anyPropertyInfo = type.GetProperties();
        DeckInformation result = new DeckInformation();

        for (int i = 0; i < anyPropertyInfo.Length; i++)
        {
            var attributes = anyPropertyInfo[i].GetCustomAttributes(typeof(PileTypeAttribute), false);

            if (attributes.Length > 0)
            {
                PileTypeAttribute pileTypeAttribute = attributes[0] as PileTypeAttribute;

                // Only the first property whose pile type matches the spot is used, and a
                // List<Pile> is indexed by the spot's position. If no property matches, origin
                // stays null.
                if (pileTypeAttribute.pileType == spotCard.pileType)
                {
                    object value = anyPropertyInfo[i].GetValue(deck, null);

                    if (anyPropertyInfo[i].PropertyType == typeof(List<Pile>))
                    {
                        List<Pile> deckList = (List<Pile>)value;
                        result.pileTypeOrigin = pileTypeAttribute.pileType;
                        result.origin = deckList[spotCard.position].cards;
                        break;
                    }
                    else if (anyPropertyInfo[i].PropertyType == typeof(Pile))
                    {
                        Pile deckList = (Pile)value;
                        result.pileTypeOrigin = pileTypeAttribute.pileType;
                        result.origin = deckList.cards;
                        break;
                    }
                }
            }
        }

        return result;
    }
    
    private static List<Card> FindListOfCard(Pile pile, Card card)
    {
        if (pile == null) { return null; }
        for (int i = 0; i < pile.cards.Count; i++)
        {
            // Cards are matched with Equals, and the pile's whole list is returned rather than a
            // sublist.
            if (pile.cards[i].Equals(card))
            {
                return pile.cards;
            }            
        }
        return null;
    }
    
    public static void TransferCards(Card cardTo, List<Card> origin, Card underCard, List<Card> destiny)
    {
        // When cardTo is the last card, only that card moves. An empty origin makes the index -1,
        // which throws.
        if (origin[origin.Count - 1].Equals(cardTo))
        {
            origin.Remove(cardTo);
            destiny.Add(cardTo);
        }
        else
        {
            for (int i = 0; i < origin.Count; i++)
            {
                if (origin[i].Equals(cardTo))
                {
                    // Moves cardTo and everything after it, in order. Example: origin [A,B,C] with
                    // cardTo B appends B and then C, leaving [A]. The index stays fixed because
                    // each Remove shifts the next card into it. If cardTo is absent, nothing
                    // moves.
                    while(i < origin.Count)                    
                    {
                        destiny.Add(origin[i]);
                        origin.Remove(origin[i]);
                    }
                    break;
                }
            }
        }
    }    
}

/// <summary>
/// Extends the origin fields with a target list and its pile type; a lookup for a card and a target
/// fills both.
/// </summary>
public class DeckRelationshipInformation : DeckInformation
{
    public List<Card> destiny;
    public TypePile.PileType pileTypeDestiny;

    public DeckRelationshipInformation(

        List<Card> destiny,
        TypePile.PileType pileTypeDestiny)
    {        
        this.destiny = destiny;
        this.pileTypeDestiny = pileTypeDestiny;
    }

    public DeckRelationshipInformation(
        List<Card> origin,
        TypePile.PileType pileTypeOrigin, 
        List<Card> destiny,
        TypePile.PileType pileTypeDestiny) : base(origin, pileTypeOrigin)
    {
        this.destiny = destiny;
        this.pileTypeDestiny = pileTypeDestiny;
    }

    public DeckRelationshipInformation() : base() { }
}

/// <summary>
/// Result of locating a card or spot: the card list found and the pile type of the property it came
/// from. origin stays null when nothing is found.
/// </summary>
public class DeckInformation
{
    public List<Card> origin;
    public TypePile.PileType pileTypeOrigin;

    public DeckInformation(List<Card> origin, TypePile.PileType pileTypeOrigin)
    {
        this.origin = origin;
        this.pileTypeOrigin = pileTypeOrigin;
    }

    public DeckInformation(){ }
}
