using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class InGameTests
{
    static List<Card> PileOf(Card card)
    {
        Deck deck = Play.Deck;
        return new[] { deck.draw, deck.discard }.Concat(deck.columnsAz).Concat(deck.columnsBoard).Concat(deck.columnsAuxiliary)
            .First(p => p != null && p.cards.Contains(card)).cards;
    }

    /// <summary>
    /// Swaps two cards' places, each place keeping whether it lies face up.
    /// </summary>
    static void Swap(Card a, Card b)
    {
        List<Card> la = PileOf(a), lb = PileOf(b);
        int ia = la.IndexOf(a), ib = lb.IndexOf(b);
        la[ia] = b;
        lb[ib] = a;
        bool up = a.isFaceUp;
        a.isFaceUp = b.isFaceUp;
        b.isFaceUp = up;
    }

    /// <summary>
    /// Puts the named card, face up, on top of the board column, by a swap; a card already on top
    /// of an earlier column is left there.
    /// </summary>
    static Card Top(int column, string name)
    {
        List<Pile> board = Play.Deck.columnsBoard;
        Card card = Play.Deck.deck.First(c => c.name == name && board.Take(column).All(p => p.cards.LastOrDefault() != c));
        Swap(card, board[column].cards.Last());
        card.isFaceUp = true;
        return card;
    }

    /// <summary>
    /// Moves the named cards, face up, from the stock onto the foundation, after a swap for any
    /// that lies elsewhere, so the board columns keep their sizes.
    /// </summary>
    static void ToFoundation(int az, params string[] names)
    {
        Deck deck = Play.Deck;
        foreach (string name in names)
        {
            Card card = deck.deck.First(c => c.name == name);
            if (!deck.draw.cards.Contains(card))
            {
                Swap(card, deck.draw.cards.First(c => !names.Contains(c.name)));
            }
            deck.draw.cards.Remove(card);
            deck.columnsAz[az].cards.Add(card);
            card.isFaceUp = true;
        }
    }

    static string Line(string screen, string start)
    {
        return screen.Split('\n').FirstOrDefault(l => l.StartsWith(start));
    }

    [Fact]
    public void PrizeCoinFliesToTheLeftPanelAndIsSaved()
    {
        Isolated.Run(() =>
        {
            Play.NewGame("Klondike", "LeftOrientation 1", "TutorialKlondike 0");
            ToFoundation(0, "Heart Ace", "Heart Two", "Heart Three", "Heart Four", "Heart Five", "Heart Six");
            Card seven = Top(2, "Heart Seven"), eight = Top(5, "Heart Eight");
            Play.Mode.NotifyChangedContent();
            Play.Run("wait 1");
            string a = Play.Run("tap " + Play.At(seven), "show");
            string b = Play.Run("tap " + Play.At(eight), "show", "wait 1", "show");
            System.IO.File.WriteAllText("/tmp/ingame-out.txt", a + "\n----\n" + b + "\n-----\n" + Play.Log + "\ncoins " + ManagerStore.dataStore.coins);
        });
    }
}
