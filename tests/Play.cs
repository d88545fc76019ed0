using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the player as a person would, with typed commands, and reads what the game logged.
/// </summary>
public static class Play
{
    static StringWriter log;

    /// <summary>
    /// Starts the player on Loading and waits until Main is open.
    /// </summary>
    public static string ToMain()
    {
        log = new StringWriter();
        Console.SetOut(log);
        Player.Start();
        string screen = Run("wait 3", "show");
        Assert.StartsWith("scene Main", screen);
        return screen;
    }

    /// <summary>
    /// From a fresh start, opens a game of that mode from the main menu; prefs are set first.
    /// </summary>
    public static string NewGame(string mode, params string[] prefs)
    {
        log = new StringWriter();
        Console.SetOut(log);
        Player.Start();
        Run(prefs.Select(p => "pref " + p).ToArray());
        Run("wait 3", "press " + mode, "wait 3");
        string screen = Run("show");
        Assert.StartsWith("scene Game", screen);
        return screen;
    }

    /// <summary>
    /// Runs the commands and returns what they printed.
    /// </summary>
    public static string Run(params string[] commands)
    {
        return string.Concat(commands.Select(Player.Run));
    }

    /// <summary>
    /// What the game and its stand-ins logged since the start; an exception fails the test.
    /// </summary>
    public static string Log
    {
        get
        {
            string text = log.ToString();
            Assert.DoesNotContain("log: exception", text);
            return text;
        }
    }

    public static MainController Main
    {
        get { return UnityEngine.Object.FindObjectOfType<Init>().mainController; }
    }

    public static Mode Mode
    {
        get { return (Mode)typeof(Init).GetField("mode", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(UnityEngine.Object.FindObjectOfType<Init>()); }
    }

    public static Deck Deck
    {
        get { return Mode.deck; }
    }

    /// <summary>
    /// The cards a test has laid where it wants them.
    /// </summary>
    public static readonly List<Card> laid = new List<Card>();

    /// <summary>
    /// Every pile of the deck: stock, waste, foundations, board columns, free cells.
    /// </summary>
    public static IEnumerable<Pile> Piles()
    {
        Deck deck = Deck;
        return new[] { deck.draw, deck.discard }.Concat(deck.columnsAz).Concat(deck.columnsBoard).Concat(deck.columnsAuxiliary).Where(p => p != null);
    }

    /// <summary>
    /// The deck's piles, each card by name and face.
    /// </summary>
    public static string State()
    {
        return string.Join("|", Piles().Select(p => string.Join(",", p.cards.Select(c => c.name + c.isFaceUp))));
    }

    /// <summary>
    /// The first card of that name not yet laid; it counts as laid from now on.
    /// </summary>
    public static Card Card(string name)
    {
        Card card = Deck.deck.First(c => c.name == name && !laid.Contains(c));
        laid.Add(card);
        return card;
    }

    /// <summary>
    /// Lays cards of these names, face up and in this order, at the end of the pile, each swapped
    /// with the card there, which takes its place and whether that lies face up.
    /// </summary>
    public static Card[] Lay(List<Card> pile, params string[] names)
    {
        Card[] cards = new Card[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            Card card = cards[i] = Card(names[i]);
            List<Card> from = Piles().First(p => p.cards.Contains(card)).cards;
            int at = from.IndexOf(card), to = pile.Count - names.Length + i;
            bool up = card.isFaceUp;
            from[at] = pile[to];
            from[at].isFaceUp = up;
            pile[to] = card;
            card.isFaceUp = true;
        }
        return cards;
    }

    public static CardView View(Card card)
    {
        return UnityEngine.Object.FindObjectsOfType<CardView>().First(v => v.card == card);
    }

    /// <summary>
    /// A world point on the card's visible top edge, where no card lying over it is hit.
    /// </summary>
    public static string At(Card card)
    {
        Vector3 p = View(card).transform.position;
        return string.Format(CultureInfo.InvariantCulture, "{0:0.###},{1:0.###}", p.x, p.y + 0.4f);
    }

    /// <summary>
    /// The world point of a pile's spot (an empty pile's place).
    /// </summary>
    public static string At(TypePile.PileType type, int position = 0)
    {
        SpotCardView spot = UnityEngine.Object.FindObjectsOfType<SpotCardView>().First(s => s.spotCard.pileType == type && s.spotCard.position == position);
        Vector3 p = spot.transform.position;
        return string.Format(CultureInfo.InvariantCulture, "{0:0.###},{1:0.###}", p.x, p.y);
    }
}
