/*
 * Builds, shuffles, compares, copies and clones card layouts. SelectedSuits picks a suit list for
 * the current mode from GlobalSettings and stores it in the shared static suits field, which
 * GenerateDeck then reads, so SelectedSuits has to run before GenerateDeck. DisorderCards shuffles
 * a generated list by draining it into a new one. The compare, transfer and clone helpers walk a
 * Deck's draw, discard and three column groups in the same order, pile by pile.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class DeckHelper
{
    /// <summary>
    /// Number of values taken from EnumCard.Value per suit, so the enum needs at least 13 members
    /// or values[j] throws.
    /// </summary>
    private const int MAX_VALUE = 13;


    /// <summary>
    /// Set by SelectedSuits and read by GenerateDeck; it stays null until SelectedSuits first
    /// assigns it, and the same suit may appear twice.
    /// </summary>
    private static List<EnumCard.Suit> suits;
    /// <summary>
    /// Produces 13 cards for each entry in suits, in suit order and then value order, coloring
    /// Heart and Diamond red and every other suit black. Example: a two-suit Spider list gives 26
    /// cards, and a four-entry list gives 52, with a repeated suit contributing 26.
    /// </summary>
    public static List<Card> GenerateDeck()
    {
        List<Card> cards = new List<Card>();
        // Enum.GetValues returns the members sorted by their numeric values, so the loop below
        // takes the 13 lowest.
        List<EnumCard.Value> values = Enum.GetValues(typeof(EnumCard.Value)).Cast<EnumCard.Value>().ToList();
        for (int i = 0; i < suits.Count; i++)
        {
            EnumCard.ColorCard color = EnumCard.ColorCard.Black;

            if (suits[i] == EnumCard.Suit.Heart || suits[i] == EnumCard.Suit.Diamond)
                color = EnumCard.ColorCard.Red;

            for (int j = 0; j < MAX_VALUE; j++)
                cards.Add(new Card(color, suits[i], values[j]));
        }

        return cards;
    }

    /// <summary>
    /// Funcion para definir los tipos de palo de baraja para cada modalidad
    /// </summary>
    public static void SelectedSuits()
    {
        // Spider picks one random suit list sized by GlobalSettings.numberOfTypes; for any
        // numberOfTypes other than 1 to 4 no branch matches, and suits keeps what it held before.
        // FreeCell and Klondike get every EnumCard.Suit member, and any other mode leaves suits
        // unchanged.
        switch (GlobalSettings.currentModeType)
        {
            case TypePile.ModeType.Spider:
                System.Random random = new System.Random();
                if (GlobalSettings.numberOfTypes == 1)
                {
                    switch (random.Next(0, 4))
                    {
                        case 0: //Diamond
                            suits = new List<EnumCard.Suit>() { EnumCard.Suit.Diamond };
                            break;

                        case 1: //Clubs
                            suits = new List<EnumCard.Suit>() { EnumCard.Suit.Clubs };
                            break;

                        case 2: //Spades
                            suits = new List<EnumCard.Suit>() { EnumCard.Suit.Spade };
                            break;

                        case 3: //Hearts
                            suits = new List<EnumCard.Suit>() { EnumCard.Suit.Heart };
                            break;
                    }
                }

                // Three kinds still use four entries by repeating one suit, so GenerateDeck yields
                // 52 cards; random.Next(0, 3) picks one of the three combinations.
                if (GlobalSettings.numberOfTypes == 3)
                {
                    switch (random.Next(0, 3))
                    {
                        case 0: //Diamond / Hearts/ Clubs / clubs
                            suits = new List<EnumCard.Suit>() { EnumCard.Suit.Diamond, EnumCard.Suit.Heart, EnumCard.Suit.Clubs, EnumCard.Suit.Clubs };
                            break;

                        case 1: //Clubs / Spades / Diamonds / Diamonds
                            suits = new List<EnumCard.Suit>() { EnumCard.Suit.Clubs, EnumCard.Suit.Spade, EnumCard.Suit.Diamond, EnumCard.Suit.Diamond };
                            break;

                        case 2: //Spades / Diamonds / Hearts / Hearts
                            suits = new List<EnumCard.Suit>() { EnumCard.Suit.Spade, EnumCard.Suit.Diamond, EnumCard.Suit.Heart, EnumCard.Suit.Heart };
                            break;
                    }
                }

                if (GlobalSettings.numberOfTypes == 2)
                {
                    switch (random.Next(0, 4))
                    {
                        case 0: //Clübs, Diamonds
                            suits = new List<EnumCard.Suit>() { EnumCard.Suit.Clubs, EnumCard.Suit.Diamond };
                            break;

                        case 1: //Clubs / Hearts
                            suits = new List<EnumCard.Suit>() { EnumCard.Suit.Clubs, EnumCard.Suit.Heart };
                            break;

                        case 2: //Spades / Diamonds
                            suits = new List<EnumCard.Suit>() { EnumCard.Suit.Spade, EnumCard.Suit.Diamond };
                            break;

                        case 3: //Spades / Hearts
                            suits = new List<EnumCard.Suit>() { EnumCard.Suit.Spade, EnumCard.Suit.Heart };
                            break;

                    }
                }

                if (GlobalSettings.numberOfTypes == 4)
                    suits = Enum.GetValues(typeof(EnumCard.Suit)).Cast<EnumCard.Suit>().ToList();
                break;

            case TypePile.ModeType.FreeCell:
                suits = Enum.GetValues(typeof(EnumCard.Suit)).Cast<EnumCard.Suit>().ToList();
                break;

            case TypePile.ModeType.Klondike:
                suits = Enum.GetValues(typeof(EnumCard.Suit)).Cast<EnumCard.Suit>().ToList();
                break;
        }
    }

    /// <summary>
    /// Shuffles by repeatedly moving a uniformly chosen card from the input to the result. It
    /// empties the caller's list, so afterwards cards.Count is 0 and only the returned list holds
    /// the cards. An empty input returns an empty list.
    /// </summary>
    public static List<Card> DisorderCards(List<Card> cards)
    {

        List<Card> cardsDisorder = new List<Card>();
        Random random = new Random();

        while (cards.Count > 0)
        {
            int index = random.Next(0, cards.Count);
            cardsDisorder.Add(cards[index]);
            cards.RemoveAt(index);
        }

        return cardsDisorder;
    }

    #region Compare Function
    /// <summary>
    /// Returns true when both layouts hold the same cards in the same positions. Draw and discard
    /// are compared only when both decks have them, so a pile missing on either side is not a
    /// mismatch. Column groups are walked index by index using a's counts, and the first differing
    /// pile returns false.
    /// </summary>
    public static bool EqualContent(Deck a, Deck b)
    {
        if (a.draw != null && b.draw != null)
            if (!EqualListContent(a.draw.cards, b.draw.cards))
                return false;

        if (a.discard != null && b.discard != null)
            if (!EqualListContent(a.discard.cards, b.discard.cards))
                return false;

        for (int i = 0; i < a.columnsAz.Count; i++)
        {
            if (!EqualListContent(a.columnsAz[i].cards, b.columnsAz[i].cards))
                return false;
        }

        for (int i = 0; i < a.columnsBoard.Count; i++)
        {
            if (!EqualListContent(a.columnsBoard[i].cards, b.columnsBoard[i].cards))
                return false;
        }

        for (int i = 0; i < a.columnsAuxiliary.Count; i++)
        {
            if (!EqualListContent(a.columnsAuxiliary[i].cards, b.columnsAuxiliary[i].cards))
                return false;
        }

        return true;
    }

    /// <summary>
    /// Lists of different lengths differ at once; otherwise entries are compared pairwise in order
    /// with Card's != operator.
    /// </summary>
    private static bool EqualListContent(List<Card> aList, List<Card> bList)
    {
        if (aList.Count != bList.Count)
        {
            return false;
        }

        for (int j = 0; j < aList.Count; j++)
        {
            if (aList[j] != bList[j])
                return false;
        }

        return true;
    }
    #endregion

    #region Transference Functions
    /// <summary>
    /// Overwrites b's piles in place with a's contents while keeping b's Pile objects, so anything
    /// holding those piles sees the new cards. Draw and discard are copied only when a has them;
    /// otherwise b's stay as they were. Columns are matched by index using a's counts.
    /// </summary>
    public static void TransferContent(Deck a, Deck b)
    {
        if (a.draw != null)
        {
            b.draw.cards.Clear();
            b.draw.cards.AddRange(a.draw.cards);
        }

        if (a.discard != null)
        {
            b.discard.cards.Clear();
            b.discard.cards.AddRange(a.discard.cards);
        }

        for (int i = 0; i < a.columnsAz.Count; i++)
        {
            b.columnsAz[i].cards.Clear();
            b.columnsAz[i].cards.AddRange(a.columnsAz[i].cards);
        }

        for (int i = 0; i < a.columnsBoard.Count; i++)
        {
            b.columnsBoard[i].cards.Clear();
            b.columnsBoard[i].cards.AddRange(a.columnsBoard[i].cards);
        }

        for (int i = 0; i < a.columnsAuxiliary.Count; i++)
        {
            b.columnsAuxiliary[i].cards.Clear();
            b.columnsAuxiliary[i].cards.AddRange(a.columnsAuxiliary[i].cards);
        }
    }

    /// <summary>
    /// Builds a new Deck whose new Pile objects hold the source's entries in the same order, so
    /// adding or removing cards in the clone leaves the source piles untouched. Draw and discard
    /// are created only when the source has them.
    /// </summary>
    public static Deck CloneReference(Deck deck)
    {
        Deck clone = new Deck();

        if (deck.draw != null)
        {
            clone.draw = new Pile();
            clone.draw.cards.AddRange(deck.draw.cards);
        }

        if (deck.discard != null)
        {
            clone.discard = new Pile();
            clone.discard.cards.AddRange(deck.discard.cards);
        }

        for (int i = 0; i < deck.columnsAz.Count; i++)
        {
            Pile pile = new Pile();
            pile.cards.AddRange(deck.columnsAz[i].cards);
            clone.columnsAz.Add(pile);
        }

        for (int i = 0; i < deck.columnsBoard.Count; i++)
        {
            Pile pile = new Pile();
            pile.cards.AddRange(deck.columnsBoard[i].cards);
            clone.columnsBoard.Add(pile);
        }

        for (int i = 0; i < deck.columnsAuxiliary.Count; i++)
        {
            Pile pile = new Pile();
            pile.cards.AddRange(deck.columnsAuxiliary[i].cards);
            clone.columnsAuxiliary.Add(pile);
        }

        return clone;
    }

    /// <summary>
    /// Pairs each card with the result of its Clone method, in list order, so the caller can map
    /// each origin to its clone.
    /// </summary>
    public static List<AssociatedCard> CloneListCardAssociate(List<Card> list)
    {
        List<AssociatedCard> associatedCards = new List<AssociatedCard>();

        for (int i = 0; i < list.Count; i++)
            associatedCards.Add(new AssociatedCard { origin = list[i], clone = list[i].Clone() });

        return associatedCards;
    }

    #endregion
}
