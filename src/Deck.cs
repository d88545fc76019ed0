/*
 * Card layout of one game: a draw pile, a discard pile and three lists of columns (Az, board,
 * auxiliary). Each pile property carries a PileTypeAttribute so DeckExtension can find piles by
 * type through reflection. deck flattens every card into one list, ModifyColumnBoard reorders
 * board columns, and Clone makes a deep copy.
 */
using System.Collections.Generic;

public class Deck
{
    public Deck()
    {
        columnsAz = new List<Pile>();
        columnsAuxiliary = new List<Pile>();
        columnsBoard = new List<Pile>();
        draw = null;
        discard = null;
    }

    [PileTypeAttribute(TypePile.PileType.Draw)]
    public Pile draw { get; set; }

    [PileTypeAttribute(TypePile.PileType.Discard)]
    public Pile discard { get; set; }

    [PileTypeAttribute(TypePile.PileType.Az)]
    public List<Pile> columnsAz { get; set; }

    [PileTypeAttribute(TypePile.PileType.Board)]
    public List<Pile> columnsBoard { get; set; }

    [PileTypeAttribute(TypePile.PileType.Auxiliary)]
    public List<Pile> columnsAuxiliary { get; set; }

    /// <summary>
    /// A new list on each read, in the order draw, discard, Az, board, auxiliary; the Card objects
    /// themselves are shared, not copied.
    /// </summary>
    public List<Card> deck
    {
        get
        {
            List<Card> list = new List<Card>();

            if (draw != null)
            {
                list.AddRange(draw.cards);
            }

            if (discard != null)
            {
                list.AddRange(discard.cards);
            }

            for (int i = 0; i < columnsAz.Count; i++)
            {
                list.AddRange(columnsAz[i].cards);
            }

            for (int i = 0; i < columnsBoard.Count; i++)
            {
                list.AddRange(columnsBoard[i].cards);
            }

            for (int i = 0; i < columnsAuxiliary.Count; i++)
            {
                list.AddRange(columnsAuxiliary[i].cards);
            }

            return list;
        }
    }

    /// <summary>
    /// In each board column, finds the first card j that has some card h valued exactly one lower
    /// (with a non-zero value) and of the other colour, and swaps h into slot j - 1 so it sits just
    /// above j. Index 0 is never swapped because j - 1 must exceed 0. At most one swap per column.
    /// Example: j = 2 holds a red 5 and h = 4 holds a black 4, so cards[1] and cards[4] trade
    /// places.
    /// </summary>
    public void ModifyColumnBoard()
    {
        for (int i = 0; i < columnsBoard.Count; i++)
        {
            bool b = false;

            List<Card> cards = columnsBoard[i].cards;
            for (int j = 0; j < cards.Count; j++)
            {
                Card cardTo = cards[j];
                for (int h = 0; h < cards.Count; h++)
                {
                    if (cards[h].value != 0 && cardTo.value - cards[h].value == 1 && cardTo.color != cards[h].color && (j - 1) > 0)
                    {
                        Card aux = cards[j - 1];
                        cards[j - 1] = cards[h];
                        cards[h] = aux;
                        b = true;
                        break;
                    }
                }

                if (b)
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Piles are cloned card by card, so the copy shares no Card objects; a null draw or discard
    /// stays null.
    /// </summary>
    public Deck Clone()
    {
        Deck deck = new Deck();

        if (draw != null)
        {
            deck.draw = draw.Clone();
        }

        if (discard != null)
        {
            deck.discard = discard.Clone();
        }

        for (int i = 0; i < columnsAz.Count; i++)
        {
            deck.columnsAz.Add(columnsAz[i].Clone());
        }

        for (int i = 0; i < columnsBoard.Count; i++)
        {
            deck.columnsBoard.Add(columnsBoard[i].Clone());
        }

        for (int i = 0; i < columnsAuxiliary.Count; i++)
        {
            deck.columnsAuxiliary.Add(columnsAuxiliary[i].Clone());
        }

        return deck;
    }
}
