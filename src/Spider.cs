/*
 * Sets up and runs a Spider game. CreateDeck fills a list with several generated decks, shuffles
 * it and deals it into the board columns. The rest stays in the draw pile as stock, and one
 * foundation pile is added. Tapping the draw pile deals one stock card onto each column.
 * ChangedContent scans the columns after a change and moves each run that the Spider rules accept
 * into the foundation, updating mission counters and sounds as it goes.
 */
using System.Collections.Generic;
using Mission;

public class Spider : Mode
{
    public bool isDifferentSuits;

    public Spider(int amountColumnsAz, int amountColumnsBoard, int amountDeck) : base(amountColumnsAz,
        amountColumnsBoard, amountDeck)
    {
    }

    public override Deck CreateDeck()
    {
        var deck = new Deck();

        DeckHelper.SelectedSuits();
        var deckValue = new List<Card>();

        // The number of generated decks depends on GlobalSettings.numberOfTypes: four or three
        // give two decks, two gives four and one gives eight. Any other value adds no cards, and
        // the deal below needs cards to index.
        switch (GlobalSettings.numberOfTypes)
        {
            case 4:
                for (var i = 0; i < 2; ++i)
                {
                    deckValue.AddRange(DeckHelper.GenerateDeck());
                }

                break;

            case 3:
                for (var i = 0; i < 2; ++i)
                {
                    deckValue.AddRange(DeckHelper.GenerateDeck());
                }

                break;

            case 2:
                for (var i = 0; i < 4; ++i)
                {
                    deckValue.AddRange(DeckHelper.GenerateDeck());
                }

                break;

            case 1:
                for (var i = 0; i < 8; ++i)
                {
                    deckValue.AddRange(DeckHelper.GenerateDeck());
                }

                break;
        }


        deckValue = DeckHelper.DisorderCards(deckValue);


        // The first four columns get six cards and the rest five, so ten columns use 4×6 + 6×5 =
        // 54 cards. Reading index j and then removing it takes every second card of the shrinking
        // list.
        for (var i = 0; i < amountColumnsBoard; ++i)
        {
            var pile = new Pile();
            var iterationPile = 0;

            if (i >= 0 && i <= 3)
                iterationPile = 6;
            else
                iterationPile = 5;

            for (var j = 0; j < iterationPile; ++j)
            {
                pile.AddCard(deckValue[j]);
                deckValue.RemoveAt(j);
            }

            // Only the last card of each pile is turned face up here.
            pile.cards[pile.cards.Count - 1].isFaceUp = true;
            deck.columnsBoard.Add(pile);
        }

        deck.draw = new Pile();
        deck.columnsAz.Add(new Pile());
        deck.draw.cards.AddRange(deckValue);

        return deck;
    }

    public override ValidationRules ValidationRules()
    {
        return new ValidationRulesSpider();
    }

    public override bool TakeCardEvent(Card card, List<Card> cardList, TypePile.PileType type)
    {
        if (type != TypePile.PileType.Draw)
            return false;

        // The mission counter and sound fire only when the deal below will move at least one card.
        if (deck.columnsBoard.Count != 0 && deck.draw.cards.Count != 0)
        {
            MissionHelper.AddValueMission(MissionEnum.Tutorial_Spider_Use100Stock, 1);
            SoundsMenuController.Initialize();
        }

        // Cards go from the top of the stock to the columns left to right, one each, stopping
        // early if the stock runs out.
        for (var i = 0; i < deck.columnsBoard.Count && deck.draw.cards.Count != 0; ++i)
        {
            var addCard = deck.draw.cards[deck.draw.cards.Count - 1];
            addCard.isFaceUp = true;
            deck.columnsBoard[i].cards.Add(addCard);

            deck.draw.cards.Remove(addCard);
        }

        return true;
    }

    public override void ChangedContent()
    {
        for (var i = 0; i < deck.columnsBoard.Count; ++i)
        {
            // A new rules object is created for every column checked. When a column passes, the
            // code takes its last 13 cards, so it assumes the column holds at least 13.
            if (ValidationRules().RealColumn(deck.columnsBoard[i].cards))
            {
                var movedRange =
                    deck.columnsBoard[i].cards.GetRange(deck.columnsBoard[i].cards.Count - 13, 13);
                // Reversing puts the deepest of the thirteen cards last, so it ends on top of the
                // foundation pile.
                movedRange.Reverse();

                deck.columnsBoard[i].cards.RemoveRange(deck.columnsBoard[i].cards.Count - 13, 13);

                // The card uncovered by the removal is turned face up; an emptied column is left
                // as it is.
                if (deck.columnsBoard[i].cards.Count > 0)
                {
                    deck.columnsBoard[i].cards[deck.columnsBoard[i].cards.Count - 1].isFaceUp = true;
                }

                deck.columnsAz[0].cards.AddRange(movedRange);
                SoundsMenuController.Initialize();
                MissionHelper.AddValueMission(MissionEnum.Tutorial_Spider_Complete100FullColumns, 1);
            }
        }
    }
}
