using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;
using PileType = TypePile.PileType;

public class MoveTests
{
    /// <summary>
    /// Moves the pile's cards to the end of another, face down.
    /// </summary>
    static void Empty(List<Card> pile, List<Card> into)
    {
        pile.ForEach(c => c.isFaceUp = false);
        into.AddRange(pile);
        pile.Clear();
    }

    /// <summary>
    /// Shows the arranged deck; the game counts it as a move, so Undo comes back to it.
    /// </summary>
    static string Arranged()
    {
        Play.Mode.NotifyChangedContent();
        return Run();
    }

    /// <summary>
    /// Runs the commands, then shows the screen; what the game logged has no exception.
    /// </summary>
    static string Run(params string[] commands)
    {
        string screen = Play.Run(commands.Concat(new[] { "wait 1", "show" }).ToArray());
        Assert.NotNull(Play.Log);
        return screen;
    }

    static string Drag(Card card, string to)
    {
        return Run("drag " + Play.At(card) + " " + to);
    }

    static string Tap(string at)
    {
        return Run("tap " + at);
    }

    /// <summary>
    /// The card's line on the screen: where its view is, and its face.
    /// </summary>
    static string Line(string screen, Card card)
    {
        Vector3 p = Play.View(card).transform.position;
        string face = card.isFaceUp ? card.suit + "/" + (int)card.value : "naipe";
        string line = string.Format(CultureInfo.InvariantCulture, "{0}/Face ({1:0.00}, {2:0.00}) sprite=Sprites/Deck/Style_1/{3}", card.name, p.x, p.y, face);
        Assert.Contains(line, screen);
        return line;
    }

    /// <summary>
    /// The card is shown in the pile of that spot: the same x, and the same y too where the pile is
    /// stacked, not fanned.
    /// </summary>
    static void In(string screen, Card card, PileType type, int position, bool stacked = false)
    {
        Line(screen, card);
        Vector3 spot = Object.FindObjectsOfType<SpotCardView>().First(v => v.spotCard.pileType == type && v.spotCard.position == position).transform.position;
        Vector3 at = Play.View(card).transform.position;
        Assert.Equal(spot.x, at.x, 2);
        Assert.True(!stacked || Mathf.Abs(spot.y - at.y) < 0.01f);
    }

    /// <summary>
    /// The screen without the running clock, and the deck.
    /// </summary>
    static string Still(string screen)
    {
        return string.Join("\n", screen.Split('\n').Where(l => !l.StartsWith("Scoreboard(Clone)/Panel/Time"))) + Play.State();
    }

    /// <summary>
    /// The mode refuses the move, and the deck stays as it was.
    /// </summary>
    static void Refused(Card card, object to)
    {
        string state = Play.State();
        Assert.False(Play.Mode.IntentContentChange(card, to));
        Assert.Equal(state, Play.State());
    }

    [Fact]
    public void KlondikeDragsAcesKingsAndRunsAndUndoes()
    {
        Isolated.Run(() =>
        {
            Play.NewGame("Klondike", "TutorialKlondike 0");
            Deck deck = Play.Deck;
            List<Pile> board = deck.columnsBoard;
            Card ace = Play.Lay(board[1].cards, "Spade Ace")[0];
            Card two = Play.Lay(board[2].cards, "Spade Two")[0];
            Card spade = Play.Lay(board[3].cards, "Spade Ten")[0], ten = Play.Lay(board[4].cards, "Clubs Ten")[0];
            Card[] kings = Play.Lay(board[5].cards, "Heart King", "Clubs Queen");
            Card[] run = Play.Lay(board[6].cards, "Heart Nine", "Spade Eight");
            Card under = board[6].cards[4];
            Empty(board[0].cards, deck.draw.cards);
            string line = Line(Arranged(), under);

            Drag(ace, Play.At(PileType.Az, 0));
            string screen = Drag(two, Play.At(ace));
            Assert.Equal(new[] { ace, two }, deck.columnsAz[0].cards);
            In(screen, two, PileType.Az, 0, true);
            screen = Drag(kings[0], Play.At(PileType.Board, 0));
            Assert.Equal(kings, board[0].cards);
            In(screen, kings[1], PileType.Board, 0);

            // Both Tens take the run: it goes on the one it covers more.
            Vector3 at = new Vector3(Play.View(spade).transform.position.x + 0.5f, Play.View(ten).transform.position.y + 0.4f);
            screen = Drag(run[0], string.Format(CultureInfo.InvariantCulture, "{0:0.###},{1:0.###}", at.x, at.y));
            Assert.Equal(new[] { ten, run[0], run[1] }, board[4].cards.Skip(4));
            Assert.Equal(under, board[6].cards.Last());
            Assert.True(under.isFaceUp);
            In(screen, run[1], PileType.Board, 4);
            Line(screen, under);
            // One move each, after the arrangement's.
            Assert.Contains("text=\"Moves: 05\"", screen);

            screen = Run("press Undo");
            Assert.Equal(new[] { under, run[0], run[1] }, board[6].cards.Skip(4));
            Assert.Equal(ten, board[4].cards.Last());
            Assert.Contains(line, screen);
            Line(screen, run[1]);
        });
    }

    [Fact]
    public void KlondikeRefusals()
    {
        Isolated.Run(() =>
        {
            Play.NewGame("Klondike", "TutorialKlondike 0");
            Deck deck = Play.Deck;
            List<Pile> board = deck.columnsBoard;
            Play.Run("tap " + Play.At(PileType.Draw), "tap " + Play.At(PileType.Draw));
            List<Card> waste = deck.discard.cards;
            Card eight = Play.Lay(waste, "Heart Eight")[0];
            Card ace = Play.Lay(board[1].cards, "Heart Ace")[0];
            Card nine = Play.Lay(board[2].cards, "Diamond Nine")[0];
            Card two = Play.Lay(board[3].cards, "Heart Two", "Spade Queen")[0];
            Card diamond = Play.Lay(board[4].cards, "Diamond Two")[0];
            Card three = Play.Lay(board[5].cards, "Heart Three")[0];
            Card[] kings = Play.Lay(board[6].cards, "Diamond King", "Clubs Nine", "Spade Ten");
            kings[0].isFaceUp = false;
            Empty(board[0].cards, deck.draw.cards);
            string before = Still(Arranged());

            // Drops of the same colour, a wrong value, not a King on an empty column, and a face-down
            // King that is not taken: each card is back in place.
            foreach (string to in new[] { Play.At(nine), Play.At(kings[2]), Play.At(PileType.Board, 0) })
            {
                Assert.Equal(before, Still(Drag(eight, to)));
            }
            Assert.Equal(before, Still(Drag(kings[0], Play.At(PileType.Board, 0))));

            // Foundations: another suit, a skipped value, a card under another, no Ace first.
            Mode mode = Play.Mode;
            Assert.True(mode.IntentContentChange(ace, new SpotCard(PileType.Az, 0)));
            Refused(diamond, ace);
            Refused(three, ace);
            Refused(two, ace);
            Refused(diamond, new SpotCard(PileType.Az, 1));
            // A card that is not the top of its column; the waste and the stock take nothing.
            Refused(eight, kings[1]);
            Refused(three, eight);
            Refused(three, new SpotCard(PileType.Draw));
            // The waste only gives its top card.
            Assert.False(mode.IntentTakeCard(waste[0]));
            Assert.True(mode.IntentTakeCard(waste[1]));
        });
    }

    [Fact]
    public void KlondikeStockTurnsOneOrThreeCardsAndTheEmptyStockTurnsTheWasteBack()
    {
        Isolated.Run(() =>
        {
            Play.NewGame("Klondike", "TutorialKlondike 0");
            Deck deck = Play.Deck;
            List<Card> stock = deck.draw.cards.ToList();
            string screen = Tap(Play.At(PileType.Draw));
            Assert.Equal(new[] { stock[23] }, deck.discard.cards);
            Line(screen, stock[23]);
            Assert.NotEqual(Play.View(stock[0]).transform.position, Play.View(stock[23]).transform.position);
            Assert.Contains("text=\"Moves: 01\"", screen);

            Play.Run(Enumerable.Repeat("tap " + Play.At(PileType.Draw), 23).ToArray());
            Assert.Equal(Enumerable.Reverse(stock), deck.discard.cards);
            screen = Tap(Play.At(PileType.Draw));
            Assert.Equal(stock, deck.draw.cards);
            Assert.Empty(deck.discard.cards);
            Assert.All(stock, c => In(screen, c, PileType.Draw, 0, true));
            Assert.All(stock, c => Assert.EndsWith("naipe", Line(screen, c)));
            Assert.Contains("text=\"Moves: 25\"", screen);

            // Three at a time in a new game.
            Play.Run("pref StealOneCard 0", "key escape", "press Reset", "wait 3");
            stock = Play.Deck.draw.cards.ToList();
            screen = Tap(Play.At(PileType.Draw));
            Assert.Equal(stock.Skip(21).Reverse(), Play.Deck.discard.cards);
            Assert.Equal(3, stock.Skip(21).Select(c => Line(screen, c).Split(',')[0]).Distinct().Count());
        });
    }

    [Fact]
    public void KlondikeTapMovesACardWhereItCanGo()
    {
        Isolated.Run(() =>
        {
            Play.NewGame("Klondike", "TutorialKlondike 0");
            Deck deck = Play.Deck;
            List<Pile> board = deck.columnsBoard;
            Play.Run("tap " + Play.At(PileType.Draw));
            Card two = Play.Lay(deck.discard.cards, "Heart Two")[0];
            Card king = Play.Lay(board[0].cards, "Clubs King")[0];
            Card ace = Play.Lay(board[1].cards, "Clubs Jack", "Heart Ace")[1];
            Card six = Play.Lay(board[2].cards, "Diamond Six")[0];
            Play.Lay(board[3].cards, "Clubs Three");
            Card five = Play.Lay(board[4].cards, "Spade Five")[0];
            string before = Still(Arranged());

            // A King with no empty column has no move.
            Assert.Equal(before, Still(Tap(Play.At(king))));

            Tap(Play.At(ace));
            // The waste's Two goes to its foundation before the Three of Clubs on the board.
            string screen = Tap(Play.At(two));
            Assert.Equal(new[] { ace, two }, deck.columnsAz[0].cards);
            In(screen, two, PileType.Az, 0, true);
            screen = Tap(Play.At(five));
            Assert.Equal(new[] { six, five }, board[2].cards.Skip(board[2].cards.Count - 2));
            In(screen, five, PileType.Board, 2);
        });
    }

    [Fact]
    public void FreeCellCardToAFreeCellAndBack()
    {
        Isolated.Run(() =>
        {
            Play.NewGame("FreeCell", "TutorialFreeCell 0");
            List<Pile> board = Play.Deck.columnsBoard, cells = Play.Deck.columnsAuxiliary;
            Card[] cards = Play.Lay(board[0].cards, "Spade Eight", "Heart Seven");
            Card king = Play.Lay(board[1].cards, "Clubs King")[0];
            Arranged();

            string screen = Drag(cards[1], Play.At(PileType.Auxiliary, 1));
            Assert.Equal(new[] { cards[1] }, cells[1].cards);
            In(screen, cards[1], PileType.Auxiliary, 1, true);
            screen = Tap(Play.At(cards[1]));
            Assert.Equal(cards, board[0].cards.Skip(5));
            In(screen, cards[1], PileType.Board, 0);

            // A tap sends a card with no other move to the first free cell.
            screen = Tap(Play.At(king));
            Assert.Equal(new[] { king }, cells[0].cards);
            In(screen, king, PileType.Auxiliary, 0, true);
        });
    }

    [Fact]
    public void FreeCellRunNoLongerThanTheFreeCellsAndEmptyColumnsAllow()
    {
        Isolated.Run(() =>
        {
            Play.NewGame("FreeCell", "TutorialFreeCell 0");
            Deck deck = Play.Deck;
            List<Pile> board = deck.columnsBoard;
            for (int i = 0; i < 4; i++)
            {
                Card ace = deck.deck.First(c => c.value == EnumCard.Value.Ace && !deck.columnsAuxiliary.Any(p => p.cards.Contains(c)));
                Play.Piles().First(p => p.cards.Remove(ace));
                deck.columnsAuxiliary[i].cards.Add(ace);
            }
            board[6].cards.AddRange(board[7].cards);
            board[7].cards.Clear();
            Card[] run = Play.Lay(board[0].cards, "Diamond Nine", "Clubs Eight", "Heart Seven");
            Card ten = Play.Lay(board[1].cards, "Spade Ten")[0];
            string before = Still(Arranged());

            // No free cell: the empty column itself takes one card, not two.
            Assert.Equal(before, Still(Drag(run[1], Play.At(PileType.Board, 7))));

            // No free cell and one empty column move two cards, not three.
            Assert.Equal(before, Still(Drag(run[0], Play.At(ten))));

            // One free cell and one empty column move four.
            Tap(Play.At(deck.columnsAuxiliary[0].cards[0]));
            Assert.Single(deck.columnsAz[0].cards);
            string screen = Drag(run[0], Play.At(ten));
            Assert.Equal(run, board[1].cards.Skip(board[1].cards.Count - 3));
            Assert.All(run, c => In(screen, c, PileType.Board, 1));
        });
    }

    [Fact]
    public void FreeCellRefusals()
    {
        Isolated.Run(() =>
        {
            Play.NewGame("FreeCell", "TutorialFreeCell 0");
            List<Pile> board = Play.Deck.columnsBoard;
            Card[] mixed = Play.Lay(board[2].cards, "Clubs Six", "Spade Five");
            Card ace = Play.Lay(board[3].cards, "Spade Ace")[0];
            Card two = Play.Lay(board[4].cards, "Clubs Two")[0];
            Mode mode = Play.Mode;
            System.Func<int, SpotCard> cell = i => new SpotCard(PileType.Auxiliary, i);
            Assert.True(mode.IntentContentChange(board[7].cards.Last(), cell(0)));

            // Free cells: one card each, and only the top card of a column.
            Refused(board[6].cards.Last(), cell(0));
            Refused(board[6].cards.Last(), Play.Deck.columnsAuxiliary[0].cards[0]);
            Refused(board[6].cards[4], cell(1));
            // Only a run of alternating colours is taken.
            Assert.False(mode.IntentTakeCard(mixed[0]));
            Assert.True(mode.IntentTakeCard(mixed[1]));
            // Foundations follow the suit.
            Assert.True(mode.IntentContentChange(ace, new SpotCard(PileType.Az, 0)));
            Refused(two, ace);
        });
    }

    [Fact]
    public void SpiderRunOfOneSuitOntoACardOneHigherAndAStockDeal()
    {
        Isolated.Run(() =>
        {
            Play.NewGame("Spider", "TutorialSpider 0");
            List<Pile> board = Play.Deck.columnsBoard;
            EnumCard.Suit suit = board[0].cards[0].suit, other = Play.Deck.deck.First(c => c.suit != suit).suit;
            Card[] run = Play.Lay(board[0].cards, suit + " Six", suit + " Five");
            Card seven = Play.Lay(board[1].cards, other + " Seven")[0];
            Card under = board[0].cards[3];
            Arranged();

            string screen = Drag(run[0], Play.At(seven));
            Assert.Equal(new[] { seven, run[0], run[1] }, board[1].cards.Skip(5));
            Assert.Equal(under, board[0].cards.Last());
            Assert.True(under.isFaceUp);
            Assert.All(run, c => In(screen, c, PileType.Board, 1));
            Line(screen, under);

            // A tap on the stock deals a card face up to each column.
            List<Card> stock = Play.Deck.draw.cards.ToList();
            screen = Tap(Play.At(stock.Last()));
            Assert.Equal(stock.Take(40), Play.Deck.draw.cards);
            for (int i = 0; i < 10; i++)
            {
                Assert.Equal(stock[49 - i], board[i].cards.Last());
                In(screen, stock[49 - i], PileType.Board, i);
            }
            Assert.Contains("text=\"Moves: 03\"", screen);
        });
    }

    [Fact]
    public void SpiderFinishedSuitLeavesForTheFoundation()
    {
        Isolated.Run(() =>
        {
            Play.NewGame("Spider", "TutorialSpider 0");
            Deck deck = Play.Deck;
            List<Card> column = deck.columnsBoard[0].cards;
            // Column 0 takes eight cards of the stock, to hold King to Two over two cards.
            column.AddRange(deck.draw.cards.Take(8));
            deck.draw.cards.RemoveRange(0, 8);
            EnumCard.Suit suit = column[0].suit;
            Card[] cards = Play.Lay(column, Enumerable.Range(2, 12).Reverse().Select(v => suit + " " + (EnumCard.Value)v).ToArray());
            Card ace = Play.Lay(deck.columnsBoard[1].cards, suit + " Ace")[0];
            Arranged();

            string screen = Drag(ace, Play.At(cards[11]));
            Assert.Equal(cards.Append(ace).Reverse(), deck.columnsAz[0].cards);
            Assert.Equal(2, column.Count);
            Assert.True(column[1].isFaceUp);
            Assert.All(cards, c => In(screen, c, PileType.Az, 0, true));
            Line(screen, column[1]);
        });
    }

    [Fact]
    public void SpiderRefusals()
    {
        Isolated.Run(() =>
        {
            Play.NewGame("Spider", "TutorialSpider 0");
            List<Pile> board = Play.Deck.columnsBoard;
            EnumCard.Suit suit = board[0].cards[0].suit, other = Play.Deck.deck.First(c => c.suit != suit).suit;
            Card[] mixed = Play.Lay(board[0].cards, suit + " Six", other + " Five");
            Card eight = Play.Lay(board[1].cards, suit + " Eight")[0];
            Card five = Play.Lay(board[2].cards, suit + " Five")[0];
            Mode mode = Play.Mode;

            // Only a face-up run of one suit is taken.
            Assert.False(mode.IntentTakeCard(mixed[0]));
            Assert.True(mode.IntentTakeCard(mixed[1]));
            Assert.False(mode.IntentTakeCard(board[3].cards[0]));
            // Drops: not on the top card, a wrong value, the foundation, the stock.
            Refused(five, mixed[0]);
            Refused(five, eight);
            Refused(five, new SpotCard(PileType.Az));
            Refused(five, new SpotCard(PileType.Draw));
            // Any card opens an empty column.
            Empty(board[9].cards, Play.Deck.draw.cards);
            Assert.True(mode.IntentContentChange(five, new SpotCard(PileType.Board, 9)));
        });
    }
}
