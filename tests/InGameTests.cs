/*
 * Plays whole games of Klondike, FreeCell and Spider through the Play driver and checks hints,
 * undo, the scoreboard, prize coins, card shading, the rules pages, the side panel and screen
 * rotation. Each test runs inside Isolated.Run, starts a game with Game or Play.NewGame, and
 * arranges the deck with Put, Top, Tops, Swap and EmptyLastColumn. Most tests then call Refresh so
 * the game takes in the new layout before any command runs. Play.Run takes text commands such as
 * "tap", "press", "wait", "screen" and "show". The text that "show" returns is searched line by
 * line through Line and its wrappers Track and Hint, while Hints reads the hint list straight from
 * the track controller.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InGameTests
{
    // A game of the mode with its rules pages already seen.
    static string Game(string mode, params string[] prefs)
    {
        // The mode's flag is added as one more "Key value" string, so Game("Klondike", "Hints 0")
        // hands NewGame both "Hints 0" and "TutorialKlondike 0"; the result is the screen text
        // that NewGame returns.
        return Play.NewGame(mode, prefs.Append("Tutorial" + mode + " 0").ToArray());
    }

    static List<Card> PileOf(Card card)
    {
        // First throws where no pile holds the card, so the card must already lie in one of
        // Play.Piles().
        return Play.Piles().First(p => p.cards.Contains(card)).cards;
    }

    // Swaps two cards' places; each place keeps whether it lies face up.
    static void Swap(Card a, Card b)
    {
        // Both indexes are taken before either write, so this also works when the two cards share
        // one list.
        List<Card> la = PileOf(a), lb = PileOf(b);
        int ia = la.IndexOf(a), ib = lb.IndexOf(b);
        la[ia] = b;
        lb[ib] = a;
        bool up = a.isFaceUp;
        a.isFaceUp = b.isFaceUp;
        b.isFaceUp = up;
    }

    // Lays the named cards face up at the end of the board column, the last one on top.
    static Card Top(int column, params string[] names)
    {
        // Lay's list holds the laid cards in order, so its Last is the named card that ends on
        // top, the one the tests keep for a later Tap or View.
        return Play.Lay(Play.Deck.columnsBoard[column].cards, names).Last();
    }

    static void Tops(params string[] names)
    {
        // Column i gets names[i], one card each; columns past the end of names are left as they
        // are.
        for (int i = 0; i < names.Length; i++)
        {
            Top(i, names[i]);
        }
    }

    // Moves the named cards face up onto the pile: from the stock (after a swap for one lying
    // elsewhere, so the board columns keep their sizes), or from their piles where there is none.
    static void Put(Pile pile, params string[] names)
    {
        foreach (string name in names)
        {
            Card card = Play.Card(name);
            // A mode with no stock has draw null, and then each card comes off whatever pile holds
            // it.
            List<Card> from = Play.Deck.draw == null ? PileOf(card) : Play.Deck.draw.cards;
            if (!from.Contains(card))
            {
                Swap(card, from.First(c => !Play.laid.Contains(c)));
            }
            from.Remove(card);
            pile.cards.Add(card);
            card.isFaceUp = true;
        }
    }

    // Lets the game take in the arranged deck, as after a move.
    static void Refresh()
    {
        // The wait of one second lets the game run after the notice; the tests that read Hints
        // straight from the track controller skip this step.
        Play.Mode.NotifyChangedContent();
        Play.Run("wait 1");
    }

    static void EmptyLastColumn()
    {
        // The cards are turned face down and appended to the stock, so no card is lost;
        // Play.Deck.draw is used without a check, so this fits only modes with a stock.
        List<Card> last = Play.Deck.columnsBoard.Last().cards;
        last.ForEach(c => c.isFaceUp = false);
        Play.Deck.draw.cards.AddRange(last);
        last.Clear();
    }

    static string Tap(Card card)
    {
        // Play.At gives the text that the tap command takes for the card's place, and "show" makes
        // Run return the screen after the tap.
        return Play.Run("tap " + Play.At(card), "show");
    }

    static string Line(string screen, string start)
    {
        // With no match the result is "", which the tests compare against to mean that no such
        // object is on screen.
        return screen.Split('\n').FirstOrDefault(l => l.StartsWith(start)) ?? "";
    }

    static string Track(string screen)
    {
        // The track's Face line carries the sprite and colour of the card a hint glides, for
        // example one ending in Heart/2 color=ffffffb2.
        return Line(screen, "Track/Track/Face");
    }

    static string Hint()
    {
        // The line read is the text of the message box that the Hint press opens.
        return Line(Play.Run("press Hint", "show"), "Message(Clone)/Panel/Box/Text");
    }

    static string[] Hints()
    {
        // Each hint becomes "from>to value", with the target's type where no card is the target,
        // as in "Heart Ace>Az 10000".
        return Play.Main.trackController.FindTrack().Select(h => h.fromCard.name + ">" + (h.toCard == null ? h.toType.ToString() : h.toCard.name) + " " + h.value).ToArray();
    }

    [Fact]
    public void HintButtonGlidesEachBestMoveInTurn()
    {
        Isolated.Run(() =>
        {
            Game("Klondike");
            Put(Play.Deck.columnsAz[0], "Heart Ace");
            Put(Play.Deck.columnsAz[1], "Spade Ace");
            Card two = Top(0, "Heart Two");
            Top(1, "Spade Two");
            Refresh();
            // Both Twos can go to a foundation; the first press glides the Heart Two, with its
            // track drawn in the colour shown.
            Assert.EndsWith("Heart/2 color=ffffffb2", Track(Play.Run("press Hint", "show")));
            // Half a second in, between the Two and its place on the Ace.
            Assert.InRange(Object.FindObjectOfType<TrackView>().transform.GetChild(0).position.y, Play.View(two).transform.position.y + 0.1f, 3.6f - 0.36f);
            // Three seconds on, the glide is over and the track gone; the next press names the
            // Spade Two rather than the Heart Two again.
            Assert.Equal("", Track(Play.Run("wait 3", "show")));
            Assert.Contains("Spade/2", Track(Play.Run("press Hint", "show")));
        });
    }

    [Fact]
    public void IdleHintShowsAfterTwelveSecondsUnlessHintsAreOff()
    {
        Isolated.Run(() =>
        {
            // The Heart Ace on column 0 can go up, so the idle hint has a move to show.
            Game("Klondike");
            Top(0, "Heart Ace");
            Card king = Top(1, "Spade King");
            Refresh();
            // A press shows a hint and starts the idle count again.
            Assert.Equal("", Track(Play.Run("press Hint", "wait 10", "show")));
            // Ten seconds plus two make the twelve since the press, and now the idle hint glides
            // the Ace.
            Assert.Contains("Heart/1", Track(Play.Run("wait 2", "show")));
            // A tap on a card that stays put does not stop the idle hint.
            Tap(king);
            Assert.Contains("Heart/1", Track(Play.Run("wait 13", "show")));
        });
        Isolated.Run(() =>
        {
            // "Hints 0" turns the idle hint off, while the Hint button keeps working.
            Game("Klondike", "Hints 0");
            Top(0, "Heart Ace");
            Refresh();
            // Fifteen seconds pass the twelve, yet neither a track nor a message box appears.
            string screen = Play.Run("wait 15", "show");
            Assert.Equal("", Track(screen));
            Assert.DoesNotContain("Message(Clone)", screen);
            Assert.Contains("Heart/1", Track(Play.Run("press Hint", "show")));
        });
    }

    [Fact]
    public void WithNoMoveTheHintSaysSoOrNamesTheFreeCellsOrTheEmptyColumn()
    {
        Isolated.Run(() =>
        {
            Game("Klondike");
            // With only Kings and Jacks as tops, no top can go onto another.
            Tops("Heart King", "Diamond King", "Spade King", "Clubs King", "Heart Jack", "Diamond Jack", "Spade Jack");
            Refresh();
            Assert.EndsWith("text=\"No movements left\"", Hint());
        });
        Isolated.Run(() =>
        {
            Game("FreeCell");
            string[] high = { "King", "Queen", "Jack", "Ten" }, low = { "Two", "Three", "Four", "Five" };
            // Traced: i 0 lays Heart Two then Heart King, i 1 Diamond Two then Diamond King, i 2
            // Heart Three then Heart Queen, up to i 7 with Diamond Five then Diamond Ten; each top
            // is a red high card over a red low one.
            for (int i = 0; i < 8; i++)
            {
                string suit = i % 2 == 0 ? "Heart " : "Diamond ";
                Top(i, suit + low[i / 2], suit + high[i / 2]);
            }
            Refresh();
            Assert.EndsWith("text=\"Use the free cells to unlock more movements\"", Hint());
        });
        Isolated.Run(() =>
        {
            Game("Spider", "NumberOfTypes 4");
            // The emptied column is the one the message should point to, with every other top a
            // King or the Jack.
            EmptyLastColumn();
            Tops("Heart King", "Diamond King", "Spade King", "Clubs King", "Heart King", "Diamond King", "Spade King", "Clubs King", "Heart Jack");
            Refresh();
            Assert.EndsWith("text=\"Move a card or stack of cards to an empty column\"", Hint());
        });
    }

    [Fact]
    public void KlondikeHintsRankFoundationThenLongerRunThenWaste()
    {
        Isolated.Run(() =>
        {
            // No Refresh is run here; Hints reads its list from the track controller on the
            // arranged deck.
            Game("Klondike");
            Put(Play.Deck.columnsAz[0], "Heart Ace");
            Put(Play.Deck.discard, "Spade Nine");
            Tops("Heart Two", "Heart Ten", "Spade King", "Clubs Six", "Diamond Seven", "Clubs Two");
            // Column 6 ends in Spade Eight then Heart Seven, a run of two the Clubs Six can join,
            // while the Diamond Seven on column 4 could also take the Six.
            Top(6, "Spade Eight", "Heart Seven");
            // Not the Six to the lone Seven (a shorter run), nor the foundation's Ace back to the board.
            Assert.Equal(new[] { "Heart Two>Heart Ace 5000", "Clubs Six>Heart Seven 500", "Spade Nine>Heart Ten 50" }, Hints());
        });
    }

    [Fact]
    public void FreeCellHintsRankBoardToFoundationAboveFreeCellAndOfferOneFoundation()
    {
        Isolated.Run(() =>
        {
            Game("FreeCell");
            // The Spade Ace sits in the second free cell, so a move from a free cell to a
            // foundation is offered next to the Heart Ace's board move.
            Put(Play.Deck.columnsAuxiliary[1], "Spade Ace");
            Tops("Heart Ace", "Spade King", "Heart King", "Clubs King", "Diamond King");
            Top(5, "Clubs Three", "Spade Nine");
            Top(6, "Spade Two", "Heart Ten");
            Top(7, "Clubs Four");
            // No move into a free cell either.
            Assert.Equal(new[] { "Heart Ace>Az 10000", "Spade Ace>Az 5000", "Spade Nine>Heart Ten 300" }, Hints());
        });
    }

    [Fact]
    public void SpiderHintsRankSameSuitAboveMixedAndSkipTheEmptyColumn()
    {
        Isolated.Run(() =>
        {
            Game("Spider", "NumberOfTypes 4");
            EmptyLastColumn();
            // Both Fives can go on the Heart Six: the same-suit one ranks 5300, the mixed one 300,
            // and no move into the emptied column is listed.
            Tops("Heart Five", "Heart Six", "Spade Five", "Spade King", "Heart King", "Clubs King", "Diamond King", "Spade King", "Heart King");
            Assert.Equal(new[] { "Heart Five>Heart Six 5300", "Spade Five>Heart Six 300" }, Hints());
        });
    }

    [Fact]
    public void UndoRestoresEachStateWithFaceDownCardsAndStopsAtTheStart()
    {
        Isolated.Run(() =>
        {
            // Before any move the opening screen shows Undo disabled.
            Assert.Contains("Undo (0.00, 0.00) button(disabled)", Game("Klondike"));
            string start = Play.State();
            Put(Play.Deck.columnsAz[0], "Spade Ace");
            // under is the first card of column 1, below the laid Heart Ace; tapping the Ace away
            // turns it face up.
            Card ace = Top(1, "Heart Ace"), under = Play.Deck.columnsBoard[1].cards[0];
            Refresh();
            string arranged = Play.State();
            Tap(ace);
            Assert.True(under.isFaceUp);
            // The Undo must bring back the whole State string, the under card face down again
            // included.
            string screen = Play.Run("press Undo", "show");
            Assert.Equal(arranged, Play.State());
            Assert.EndsWith("Style_1/naipe", Line(screen, under.name + "/Face"));
            Assert.Contains("Undo (0.00, 0.00) button\n", screen);
            // Each Undo counts as a move too: one tap and one Undo read 03 here, and a second Undo
            // reads 04.
            Assert.Contains("text=\"Moves: 03\"", screen);
            screen = Play.Run("press Undo", "show");
            // The second Undo goes back past the arranged deck to the game's start, and the button
            // turns disabled again.
            Assert.Equal(start, Play.State());
            Assert.Contains("Undo (0.00, 0.00) button(disabled)", screen);
            Assert.Contains("text=\"Moves: 04\"", screen);
        });
    }

    [Fact]
    public void ScoreboardCountsMovesAndUndoTimesFromTheFirstMoveAndScoresTheFoundations()
    {
        Isolated.Run(() =>
        {
            Game("Klondike");
            Card ace = Top(0, "Heart Ace");
            // The two views are updated by hand in place of Refresh, whose "wait 1" would let a
            // second run before the clock is read.
            Play.Main.boardController.UpdateView(true);
            Play.Main.drawController.UpdateView(true);
            // Two seconds with no move still read 00:00, as the clock starts only from the first
            // move.
            Assert.Contains("text=\"Time: 00:00\"", Play.Run("wait 2", "show"));
            string screen = Play.Run("tap " + Play.At(ace), "wait 2", "show");
            Assert.Contains("text=\"Moves: 01\"", screen);
            // After the tap there is one move, the Ace's foundation score, and the two seconds
            // since the tap.
            Assert.Contains("text=\"Score: 998\"", screen);
            Assert.Contains("text=\"Time: 00:02\"", screen);
            screen = Play.Run("press Undo", "show");
            // The Undo is counted as a move and takes the score back to 0.
            Assert.Contains("text=\"Moves: 02\"", screen);
            Assert.Contains("text=\"Score: 0\"", screen);
        });
    }

    [Fact]
    public void PrizeCoinFliesFromTheColumnToTheLeftPanelAndIsSaved()
    {
        Isolated.Run(() =>
        {
            Game("Klondike", "LeftOrientation 1");
            // (EnumCard.Value)v for v from 1 to 7 gives those value names, so the first foundation
            // gets seven Hearts and the Eight from column 5 becomes the eighth.
            Put(Play.Deck.columnsAz[0], Enumerable.Range(1, 7).Select(v => "Heart " + (EnumCard.Value)v).ToArray());
            Card eight = Top(5, "Heart Eight");
            Refresh();
            float x = Play.View(eight).transform.position.x;
            Assert.Equal(0, ManagerStore.dataStore.coins);
            string screen = Tap(eight);
            // The coin animation starts over the column the Eight left, within two decimals of its
            // x.
            Assert.Equal(x, Object.FindObjectOfType<Spine.Unity.SkeletonAnimation>().transform.position.x, 2);
            // With LeftOrientation 1 the count shows in the left coin panel, and the coin is saved
            // in the data store file as well.
            Assert.EndsWith("text=\"1\"", Line(screen, "UI Panel Coin Animation - Left(Clone)/Coins/Panel/Count"));
            Assert.Equal(1, ManagerStore.dataStore.coins);
            Assert.Contains("\"coins\":1,", File.ReadAllText(Path.Combine(Application.persistentDataPath, "cloud", "JSON_DATA_STORE")));
        });
    }

    [Fact]
    public void PrizeCoinPassedByAWasteCardComesWithTheNextBoardCard()
    {
        Isolated.Run(() =>
        {
            Game("Klondike");
            Put(Play.Deck.columnsAz[0], Enumerable.Range(1, 7).Select(v => "Heart " + (EnumCard.Value)v).ToArray());
            Put(Play.Deck.discard, "Heart Eight");
            Card ace = Top(3, "Spade Ace");
            Refresh();
            // The waste's top, the Heart Eight, makes eight cards on the foundation but gives no
            // coin; the coin comes with the next board move, the Spade Ace.
            Tap(Play.Deck.discard.cards.Last());
            Assert.Equal(8, Play.Deck.columnsAz[0].cards.Count);
            Assert.Equal(0, ManagerStore.dataStore.coins);
            Tap(ace);
            Assert.Equal(1, ManagerStore.dataStore.coins);
        });
    }

    [Fact]
    public void ShadowsTintCardsThatCannotBeTakenInFreeCellAndSpiderUnlessOff()
    {
        Isolated.Run(() =>
        {
            Game("FreeCell");
            // The King lies on the Heart Two, so the Two shows the tint colour while the King's
            // Face line has none.
            Card king = Top(0, "Heart Two", "Spade King");
            Refresh();
            string screen = Play.Run("show");
            Assert.EndsWith("color=b2b6b6ff", Line(screen, "Heart Two/Face"));
            Assert.EndsWith("Spade/13", Line(screen, "Spade King/Face"));
            // Once the King is tapped away, the Two loses its tint.
            Assert.EndsWith("Heart/2", Line(Tap(king), "Heart Two/Face"));
        });
        Isolated.Run(() =>
        {
            Game("Spider", "NumberOfTypes 4");
            Card nine = Top(0, "Heart Nine"), other = Top(1, "Spade Nine");
            List<Card> draw = Play.Deck.draw.cards;
            // The stock deals its last card to the first column, the one before to the second.
            Swap(Play.Card("Heart Eight"), draw[draw.Count - 1]);
            Swap(Play.Card("Heart Eight"), draw[draw.Count - 2]);
            Refresh();
            // Tapping the stock's top card deals, and then the Face colours of the two nines are
            // compared with white.
            Tap(draw.Last());
            Assert.Equal(Color.white, Play.View(nine).transform.Find("Face").GetComponent<SpriteRenderer>().color);
            Assert.NotEqual(Color.white, Play.View(other).transform.Find("Face").GetComponent<SpriteRenderer>().color);
        });
        Isolated.Run(() =>
        {
            // With "InactiveCardShadow 0" the opening screen has no tinted card at all.
            Assert.DoesNotContain("color=", Game("FreeCell", "InactiveCardShadow 0"));
        });
    }

    /// <summary>
    /// The path of the page counter line in the rules panel.
    /// </summary>
    const string page = "Tutorial(Clone)/Panel/Content/Page";

    [Fact]
    public void TutorialPagesShowInTheFirstGameOfEachModeOnly()
    {
        // The same folder goes to the first three runs, so what the first run leaves there is read
        // by the next two; the last run gets no folder.
        string folder = Directory.CreateTempSubdirectory("player-data-").FullName;
        Isolated.Run(() =>
        {
            Assert.EndsWith("text=\"1 / 9\"", Line(Play.NewGame("Klondike"), page));
            // Back on page 1 wraps to page 9, and two Nexts from page 9 wrap to 1 and then 2.
            string screen = Play.Run("press Back", "show");
            Assert.EndsWith("text=\"9 / 9\"", Line(screen, page));
            Assert.Contains("Follow the descending order", Line(screen, "Tutorial(Clone)/Panel/Content/Text"));
            Assert.EndsWith("text=\"2 / 9\"", Line(Play.Run("press Next", "press Next", "show"), page));
            Assert.DoesNotContain("Tutorial(Clone)", Play.Run("press Close", "show"));
        }, folder);
        Isolated.Run(() =>
        {
            // A second Klondike game in the same folder opens with no rules pages.
            Assert.DoesNotContain("Tutorial(Clone)", Play.NewGame("Klondike"));
        }, folder);
        Isolated.Run(() =>
        {
            // FreeCell is new in that folder, so its own ten pages show.
            Assert.EndsWith("text=\"1 / 10\"", Line(Play.NewGame("FreeCell"), page));
        }, folder);
        Isolated.Run(() =>
        {
            // The global flag, once set, shows the pages in a mode already seen.
            Assert.EndsWith("text=\"1 / 9\"", Line(Play.NewGame("Klondike", "TutorialKlondike 0", "Tutorial 1"), page));
        });
    }

    [Fact]
    public void HintUndoPanelHidesAndShowsOnItsSide()
    {
        Isolated.Run(() =>
        {
            Game("Klondike");
            // Hide slides the Hint entry to x 395 and takes the Hide button off the screen; Show
            // brings both back to 0.
            string screen = Play.Run("press Hide", "show");
            Assert.Contains("- Right(Clone)/Helper/Panel/Hint (395.00, 0.00)", screen);
            Assert.DoesNotContain("Panel/Hide", screen);
            screen = Play.Run("press Show", "show");
            Assert.Contains("- Right(Clone)/Helper/Panel/Hint (0.00, 0.00)", screen);
            Assert.Contains("Panel/Hide (0.00, 0.00) button", screen);
            // Show tapped while Hide still slides: the panel comes back once that slide ends.
            Button hide = Object.FindObjectsOfType<Button>().First(b => b.name == "Hide");
            // Both clicks run with no wait between them, so Show arrives while the Hide slide is
            // still going.
            hide.onClick.Invoke();
            hide.transform.parent.Find("Show").GetComponent<Button>().onClick.Invoke();
            screen = Play.Run("wait 1", "show");
            Assert.Contains("- Right(Clone)/Helper/Panel/Hint (0.00, 0.00)", screen);
            Assert.Contains("Panel/Hide (0.00, 0.00) button", screen);
        });
        Isolated.Run(() =>
        {
            Game("Klondike", "LeftOrientation 1");
            // With LeftOrientation 1 the panel sits on the left and hides the other way, to x
            // -395.
            Assert.Contains("- Left(Clone)/Helper/Panel/Hint (-395.00, 0.00)", Play.Run("press Hide", "show"));
        });
    }

    [Fact]
    public void RotationLaysOutTheCardsAndSizesTheCamera()
    {
        Isolated.Run(() =>
        {
            Game("Klondike");
            // The trailing space makes the prefix match the Face line itself, not the lines of
            // deeper objects whose paths go on after Face.
            string card = Play.Deck.columnsBoard[0].cards[0].name + "/Face ";
            Assert.Equal(5f, Camera.main.orthographicSize);
            // On a 1920 by 1080 screen the camera size drops from 5 to 2.8 and the column's first
            // card moves to (-2.30, 1.40).
            string screen = Play.Run("screen 1920 1080", "show");
            Assert.Equal(2.8f, Camera.main.orthographicSize);
            Assert.StartsWith(card + "(-2.30, 1.40)", Line(screen, card));
            Assert.Contains("SpotCard(Clone)/Slot (-4.50, 1.40) sprite=Sprites/Deck/Az Slot", screen);
            // Back at 1080 by 1920, the size returns to 5 and the card goes to (-2.35, 2.00).
            screen = Play.Run("screen 1080 1920", "show");
            Assert.Equal(5f, Camera.main.orthographicSize);
            Assert.StartsWith(card + "(-2.35, 2.00)", Line(screen, card));
        });
    }
}
