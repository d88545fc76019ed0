/// <summary>
/// Builds and rules a FreeCell game. A shuffled card list is dealt face up from its end into the
/// board columns. Four empty foundation piles and four empty auxiliary piles are then added, and
/// ValidationRules supplies the FreeCell move rules.
/// </summary>
public class FreeCell : Mode
{
    public FreeCell(int amountColumnsAz, int amountColumnsBoard, int amountDeck) : base(amountColumnsAz,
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
            // The first four columns get seven cards and the rest six, so eight columns take 4×7 +
            // 4×6 = 52 cards.
            var numberOfColumns = i < 4 ? 7 : 6;
            for (var j = 0; j < numberOfColumns; ++j)
            {
                var index = deckValue.Count - 1;
                deckValue[index].isFaceUp = true;
                pile.AddCard(deckValue[index]);
                deckValue.RemoveAt(index);
            }

            deck.columnsBoard.Add(pile);
        }

        for (var i = 0; i < 4; ++i)
        {
            deck.columnsAz.Add(new Pile());
            deck.columnsAuxiliary.Add(new Pile());
        }

        return deck;
    }

    public override ValidationRules ValidationRules()
    {
        return new ValidationRulesFreeCell();
    }
}
