/*
 * Sets up and runs a Klondike game. CreateDeck deals shuffled cards into board columns of growing
 * height, puts the rest in the draw pile and adds empty foundation piles. TakeCardEvent handles
 * taps on the draw pile: it turns one or three cards onto the discard pile, or returns the whole
 * discard pile face down once the draw pile is empty. TakeCardEvent works on the inherited deck
 * field, not on its arguments.
 */
using System.Collections.Generic;

public class Klondike : Mode
{
    public Klondike(int amountColumnsAz, int amountColumnsBoard, int amountDeck) : base(amountColumnsAz,
        amountColumnsBoard, amountDeck)
    {
    }

    public override Deck CreateDeck()
    {
        var deck = new Deck();

        DeckHelper.SelectedSuits();
        var deckValue = DeckHelper.GenerateDeck();
        deckValue = DeckHelper.DisorderCards(deckValue);

        for (var i = 0; i < amountColumnsBoard; ++i)
        {
            var pile = new Pile();
            // Column i receives i+1 cards, so seven columns use 1+2+…+7 = 28 cards. Because index
            // j is read and then removed from a shrinking list, the cards come from the list's
            // positions 0, 2, 4 and so on.
            for (var j = 0; j < i + 1; ++j)
            {
                pile.AddCard(deckValue[j]);
                deckValue.RemoveAt(j);
            }

            deck.columnsBoard.Add(pile);
        }

        deck.discard = new Pile();
        deck.draw = new Pile();
        deck.draw.cards.AddRange(deckValue);

        for (var i = 0; i < amountColumnsAz; ++i)
        {
            deck.columnsAz.Add(new Pile());
        }

        // Top cards are turned face up only after this optional rework, so whatever
        // ModifyColumnBoard leaves on top is shown. Each column must still hold at least one card.
        if (GlobalSettings.deckEstablished)
        {
            deck.ModifyColumnBoard();
        }

        for (var i = 0; i < amountColumnsBoard; ++i)
        {
            deck.columnsBoard[i].cards[deck.columnsBoard[i].cards.Count - 1].isFaceUp = true;
        }

        return deck;
    }

    public override ValidationRules ValidationRules()
    {
        return new ValidationRulesKlondike();
    }

    public override bool TakeCardEvent(Card card, List<Card> cardList, TypePile.PileType type)
    {
        if (type != TypePile.PileType.Draw)
            return false;

        // Recycling empties the discard pile from its end, so its top card becomes the bottom of
        // the draw pile and the old draw order returns, all face down.
        if (deck.draw.cards.Count == 0)
        {
            while (deck.discard.cards.Count != 0)
            {
                var addCard = deck.discard.cards[deck.discard.cards.Count - 1];
                addCard.isFaceUp = false;
                deck.draw.cards.Add(addCard);

                deck.discard.cards.Remove(addCard);
            }
        }
        else
        {
            SoundsMenuController.TapOrMove();
            if (GlobalSettings.stealOneCard)
            {
                var addCard = deck.draw.cards[deck.draw.cards.Count - 1];
                addCard.isFaceUp = true;
                deck.discard.cards.Add(addCard);

                deck.draw.cards.Remove(addCard);
            }
            else
            {
                // Draw-three stops early when fewer cards remain; with two left, only two move.
                for (var i = 0; i < 3 && deck.draw.cards.Count != 0; ++i)
                {
                    var addCard = deck.draw.cards[deck.draw.cards.Count - 1];
                    addCard.isFaceUp = true;
                    deck.discard.cards.Add(addCard);

                    deck.draw.cards.Remove(addCard);
                }
            }
        }

        // True is returned for any tap on the draw pile, even when both piles were empty and
        // nothing moved.
        return true;
    }
}
