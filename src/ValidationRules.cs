/*
 * Base for a mode's rules: subclasses decide drops (AddRule), pick-ups (TakeRule) and completion.
 * Shared helpers compare colour, value and suit between two cards and check runs of cards in a
 * column. Card does not override Equals, so every card match here is by reference identity.
 */
using System;
using System.Collections.Generic;

public abstract class ValidationRules
{
    public abstract bool AddRule(Card cardTo, List<Card> cardToList, 
                                 Card underCard, List<Card> underCardList,
                                 TypePile.PileType type, Deck deck);

    public abstract bool TakeRule(Card card, List<Card> cardList, TypePile.PileType type, Deck deck);

    public abstract bool GameCompletedRule(Deck deck);

    public bool ValidateColor(Card cardTo, Card underCard)
    {
        return cardTo.color != underCard.color;
    }

    /// <summary>
    /// Descending placement: the moved card must be one lower than the card beneath, e.g. a 6 onto
    /// a 7.
    /// </summary>
    public bool ValidateValue(Card cardTo, Card underCard)
    {
        return (int)cardTo.value + 1 == (int)underCard.value;
    }

    /// <summary>
    /// Throws on an empty list; check ValidateFirstCard first.
    /// </summary>
    public bool ValidateLastCard(Card underCard, List<Card> underCardList)
    {
        return underCardList[underCardList.Count - 1].Equals(underCard);
    }

    public bool ValidateFirstCard(List<Card> underCardList)
    {
        return underCardList.Count == 0;
    }

    public bool ValidateIsAceCard(Card cardTo)
    {
        return cardTo.value == EnumCard.Value.Ace;
    }

    public bool ValidateIsKingCard(Card cardTo)
    {
        return cardTo.value == EnumCard.Value.King;
    }

    /// <summary>
    /// Ascending placement: the moved card must be one higher, e.g. a 2 onto an Ace.
    /// </summary>
    public bool ValidateValueAz(Card cardTo, Card underCard)
    {
        return (int)cardTo.value == (int)underCard.value + 1;
    }

    public bool ValidateType(Card cardTo, Card underCard)
    {
        return cardTo.suit == underCard.suit;
    }

    /// <summary>
    /// True when the column holds more than 12 cards and, reading up from an Ace at the end, each
    /// card above is one higher, same colour and suit, and both face up, until a King is reached.
    /// Example: King down to Ace of one suit, all face up, gives true. Cards above that King are
    /// not checked; any break before a King gives false.
    /// </summary>
    public bool RealColumn(List<Card> cardList)
    {
        if (cardList.Count <= 12)
        {
            return false;
        }
        if (cardList[cardList.Count - 1].value != EnumCard.Value.Ace)
        {
            return false;
        }

        for (int i = cardList.Count - 1; i >= 1; i--)
        {
            if (!ValidateColor(cardList[i - 1], cardList[i])
                && ValidateValue(cardList[i], cardList[i - 1])
                && ValidateType(cardList[i - 1], cardList[i])
                && cardList[i - 1].isFaceUp
                && cardList[i].isFaceUp
                )
            {
                if (cardList[i - 1].value == EnumCard.Value.King)
                {
                    return true;
                }
                continue;
            }
            else
            {
                return false;
            }
        }

        return false;
    }

    /// <summary>
    /// Each card must be one lower than the card before it and of the other colour, with both face
    /// up. A one-card or empty list passes.
    /// </summary>
    public bool ValidateDescendingColumnMultiColor(List<Card> list)
    {
        if (list.Count == 1)
        {
            return true;
        }

        for (int i = 0; i < list.Count - 1; i++)
        {
            if (ValidateValue(list[i + 1], list[i])
                && ValidateColor(list[i + 1], list[i])
                && list[i + 1].isFaceUp
                && list[i].isFaceUp)
            {
                continue;
            }

            return false;
        }

        return true;
    }

    public bool FlipCard(Card card)
    {
        return card.isFaceUp;
    }

    /// <summary>
    /// From card down to the end, each card must be k lower than card at offset k, with the same
    /// colour and suit; the card itself matches at k = 0. A card not in the list passes.
    /// </summary>
    public bool RealDescendingColumnColor(Card card, List<Card> cardList)
    {
        for (int i = 0; i < cardList.Count; i++)
        {
            if (card.Equals(cardList[i]))
            {
                for (int j = i, k = 0; j < cardList.Count; j++, k++)
                {
                    if ((int)card.value - k == (int)cardList[j].value
                        && card.color == cardList[j].color
                        && card.suit == cardList[j].suit)
                    {
                        continue;
                    }

                    return false;
                }

                // Ends the outer loop once the run from the found card is checked.
                i = cardList.Count;
            }
        }

        return true;
    }

    /// <summary>
    /// From card down to the end, each following card must be k lower at offset k and differ in
    /// colour from its neighbour above; face-up state is not checked. A last card or a card not in
    /// the list passes.
    /// </summary>
    public bool ValidateDescendingColumn(Card card, List<Card> cardList)
    {
        for (int i = 0; i < cardList.Count; i++)
        {
            if (card.Equals(cardList[i]) && cardList.Count > i + 1)
            {
                for (int j = i + 1, k = 1; j < cardList.Count; j++, k++)
                {
                    if ((int)card.value - k == (int)cardList[j].value
                        && cardList[j - 1].color != cardList[j].color)
                    {
                        continue;
                    }

                    return false;
                }
            }
        }

        return true;
    }
}
