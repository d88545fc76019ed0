/*
 * Ordered list of cards, appended at the end; Clone copies each card, so the copy shares no Card
 * objects.
 */
using System.Collections.Generic;

public class Pile
{
    public Pile()
    {
        cards = new List<Card>();
    }

    public List<Card> cards { get; set; }

    public void AddCard(Card card)
    {
        cards.Add(card);
    }

    public Pile Clone()
    {
        Pile pile = new Pile();
        for (int i = 0; i < cards.Count; i++)
        {
            pile.cards.Add(cards[i].Clone());
        }

        return pile;
    }
}
