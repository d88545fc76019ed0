using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void LoadingOpensMainWithTheGameModes()
    {
        Isolated.Run(() =>
        {
            var log = new StringWriter();
            Console.SetOut(log);
            Player.Start();
            Assert.StartsWith("scene Loading", Player.Run("show"));
            string screen = Play.Run("wait 3", "show");
            Assert.StartsWith("scene Main", screen);
            foreach (string mode in new[] { "Klondike", "FreeCell", "Spider" })
            {
                Assert.Contains("ModeGame(Clone)/" + mode + " (0.00, 0.00) button\n", screen);
            }
            Assert.Contains("Coins/Value (0.00, 0.00) text=\"0\"", screen);
            string text = log.ToString();
            Assert.Contains("log: Social: signed in", text);
            Assert.Contains("log: Play Games: read saved game JSON_DATA_STORE (0 bytes)", text);
            Assert.DoesNotContain("log: exception", text);
            Assert.True(TimeManager.instance.isServerTimeObtained());
        });
    }

    [Fact]
    public void KlondikeDeal()
    {
        Isolated.Run(() =>
        {
            AssertDeal(Play.NewGame("Klondike"), 24, new[] { 1, 2, 3, 4, 5, 6, 7 }, false);
            Assert.Equal(4, Play.Deck.columnsAz.Count);

            // DeckEstablished, on by default, lays under the first card from the third up that has
            // one in its column a card a value lower and of the other color.
            Assert.All(Play.Deck.columnsBoard, p => Assert.True(Established(p.cards)));
            for (int i = 0; i < 20; i++)
            {
                Assert.All(Play.Mode.CreateDeck().columnsBoard, p => Assert.True(Established(p.cards)));
            }
            Play.Run("pref DeckEstablished 0");
            Assert.Contains(Enumerable.Range(0, 20).Select(i => Play.Mode.CreateDeck()), d => !d.columnsBoard.All(p => Established(p.cards)));
            Assert.Contains("log: Analytics: screen Klondike", Play.Log);
        });
    }

    [Fact]
    public void FreeCellDeal()
    {
        Isolated.Run(() =>
        {
            string screen = Play.NewGame("FreeCell");
            AssertDeal(screen, 0, new[] { 7, 7, 7, 7, 6, 6, 6, 6 }, true);
            Assert.Equal(4, Play.Deck.columnsAz.Count);
            Assert.Equal(4, Play.Deck.columnsAuxiliary.Count);
            Assert.Equal(4, Regex.Matches(screen, "sprite=Sprites/Deck/Az Slot\n").Count);
            Assert.Equal(4, Regex.Matches(screen, "sprite=Sprites/Deck/Auxiliar Slot\n").Count);
            Assert.Equal(52, Play.Deck.deck.Select(c => c.name).Distinct().Count());
            Assert.Contains("log: Analytics: screen Freecell", Play.Log);
        });
    }

    [Fact]
    public void SpiderDealsWithOneToFourSuits()
    {
        Isolated.Run(() =>
        {
            // The cards of each suit, smallest first: a suit shown twice as often has two sets.
            int[][] perSuit = { new[] { 104 }, new[] { 52, 52 }, new[] { 26, 26, 52 }, new[] { 26, 26, 26, 26 } };
            string screen = Play.NewGame("Spider", "NumberOfTypes 1");
            for (int n = 1; n <= 4; n++)
            {
                if (n > 1)
                {
                    Assert.StartsWith("scene Main", Play.Run("key escape", "press Home", "wait 3", "show"));
                    screen = Play.Run("pref NumberOfTypes " + n, "press Spider", "wait 3", "show");
                    Assert.StartsWith("scene Game", screen);
                }
                AssertDeal(screen, 50, new[] { 6, 6, 6, 6, 5, 5, 5, 5, 5, 5 }, false);
                Assert.Single(Play.Deck.columnsAz);

                List<Card> cards = Play.Deck.deck;
                Assert.Equal(perSuit[n - 1], cards.GroupBy(c => c.suit).Select(g => g.Count()).OrderBy(k => k));
                Assert.All(cards.GroupBy(c => c.suit), g => Assert.All(g.GroupBy(c => c.value), v => Assert.Equal(g.Count() / 13, v.Count())));
                Assert.Equal(n, Cards(screen).Select(m => m.Groups[1].Value).Distinct().Count());
                if (n == 2)
                {
                    Assert.Equal(2, cards.Select(c => c.color).Distinct().Count());
                }
            }
            Assert.Contains("log: Analytics: screen Spider", Play.Log);
        });
    }

    /// <summary>
    /// What ModifyColumnBoard leaves in a column: a card from the third up lies on one a value lower
    /// and of the other color, or no card from the third up has such a card in the column.
    /// </summary>
    private static bool Established(List<Card> cards)
    {
        Func<Card, Card, bool> on = (upper, lower) => upper.value - lower.value == 1 && upper.color != lower.color;
        IEnumerable<int> third = Enumerable.Range(2, Math.Max(0, cards.Count - 2));
        return third.Any(j => on(cards[j], cards[j - 1])) || !third.Any(j => cards.Any(c => on(cards[j], c)));
    }

    /// <summary>
    /// The card lines of the screen: suit, x, y and the face (`naipe` when face down).
    /// </summary>
    private static List<Match> Cards(string screen)
    {
        return Regex.Matches(screen, @"^(\w+) \w+/Face \((\S+), (\S+)\) sprite=Sprites/Deck/Style_\d+/(\S+)", RegexOptions.Multiline).ToList();
    }

    /// <summary>
    /// A fresh deal, in the model and on the screen: the stock face down, the columns of these sizes
    /// left to right with all or only their last card face up, the other piles empty, the score at
    /// 0 and the hint and undo buttons.
    /// </summary>
    private static void AssertDeal(string screen, int stock, int[] sizes, bool allFaceUp)
    {
        Deck deck = Play.Deck;
        Assert.Equal(stock + sizes.Sum(), deck.deck.Count);
        Assert.Equal(stock, deck.draw == null ? 0 : deck.draw.cards.Count);
        Assert.All(deck.deck.Take(stock), c => Assert.False(c.isFaceUp));
        Assert.Equal(sizes, deck.columnsBoard.Select(p => p.cards.Count));
        Assert.All(deck.columnsBoard, p => Assert.All(p.cards, c => Assert.Equal(allFaceUp || c == p.cards.Last(), c.isFaceUp)));
        Assert.True(deck.discard == null || deck.discard.cards.Count == 0);
        Assert.All(deck.columnsAz.Concat(deck.columnsAuxiliary), p => Assert.Empty(p.cards));

        List<Match> cards = Cards(screen);
        Assert.Equal(stock + sizes.Sum(), cards.Count);
        string stockAt = Regex.Match(screen, @"\((\S+, \S+)\) sprite=Sprites/Deck/Reset Slot").Groups[1].Value;
        Assert.Equal(stock, cards.Count(m => m.Groups[2].Value + ", " + m.Groups[3].Value == stockAt && m.Groups[4].Value == "naipe"));
        var columns = cards.Where(m => m.Groups[2].Value + ", " + m.Groups[3].Value != stockAt)
            .GroupBy(m => float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture)).OrderBy(g => g.Key)
            .Select(g => g.OrderByDescending(m => float.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture)).ToList()).ToList();
        Assert.Equal(sizes, columns.Select(c => c.Count));
        Assert.All(columns, c => Assert.All(c, m => Assert.Equal(allFaceUp || m == c.Last(), m.Groups[4].Value != "naipe")));
        var slots = Regex.Matches(screen, @"\((\S+, \S+)\) sprite=Sprites/Deck/(Az|Auxiliar) Slot").Select(m => m.Groups[1].Value);
        Assert.DoesNotContain(cards, m => slots.Contains(m.Groups[2].Value + ", " + m.Groups[3].Value));

        Assert.Contains("Scoreboard(Clone)/Panel/Score (0.00, 0.00) text=\"Score: 0\"\n", screen);
        Assert.Contains("/Helper/Panel/Hint (0.00, 0.00) button\n", screen);
        Assert.Contains("/Helper/Panel/Undo (0.00, 0.00) button(disabled)\n", screen);
    }
}
