/*
 * Tests winning a game end to end through a scripted player, each inside `Isolated.Run`; tests
 * that pass the same temp folder to two runs check what survives a restart. A test goes to Main
 * and deals a mode. `Arrange` then rewrites the deck's piles so only one or two moves are left,
 * and `Tap` or `Win` sends those moves as `Play.Run` commands. The returned screen dumps are
 * searched for UI object paths and text. Between steps the tests read and set shared static state
 * directly: `Play.Deck`, `ManagerStore.dataStore`, `MissionHelper.missionStore`, and a private
 * static field of `TimeManager` reached by reflection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Mission;
using UnityEngine;
using Xunit;

public class WinTests
{
    /// <summary>
    /// Looks a card up by name in the full deck list; `First` throws when no card has that name, so
    /// a misspelt name fails the test at once.
    /// </summary>
    static Card Card(string name)
    {
        return Play.Deck.deck.First(c => c.name == name);
    }

    /// <summary>
    /// Brings the dealt game near its end: the named cards lie face up on the board, one column per
    /// argument ("Heart King,Spade King"), the waste holds the named card or none, and every other
    /// card is on its suit's foundation (Spider's one) in order; stock and free cells are empty.
    /// </summary>
    static void Arrange(string waste, params string[] columns)
    {
        Deck deck = Play.Deck;
        List<Card> cards = deck.deck;
        // Every foundation, board, auxiliary, stock and waste pile is emptied before refilling;
        // null piles are skipped.
        foreach (Pile pile in deck.columnsAz.Concat(deck.columnsBoard).Concat(deck.columnsAuxiliary).Concat(new[] { deck.draw, deck.discard }))
        {
            if (pile != null)
            {
                pile.cards.Clear();
            }
        }
        List<Card> left = new List<Card>();
        for (int i = 0; i < columns.Length; i++)
        {
            // Names are added bottom first, so the first name sits at index 0 and the last is the
            // top card; more arguments than board columns would throw.
            deck.columnsBoard[i].cards.AddRange(columns[i].Split(',').Select(name => cards.First(c => c.name == name)));
            // `left` gathers every card kept off the foundations, so the filter below can exclude
            // them.
            left.AddRange(deck.columnsBoard[i].cards);
        }
        if (waste != null)
        {
            // The waste card joins `left` before it goes on the discard pile, so it is not also
            // placed on a foundation.
            left.Add(cards.First(c => c.name == waste));
            deck.discard.cards.Add(left.Last());
        }
        int az = 0;
        // `OrderBy` is stable and `GroupBy` keeps each group's items in source order, so every
        // suit group runs in rising value. `Math.Min` sends each suit past the last foundation
        // onto that last one: with four foundations the suits land on 0 to 3, and with one they
        // all land on index 0.
        foreach (var suit in cards.Where(c => !left.Contains(c)).OrderBy(c => c.value).GroupBy(c => c.suit))
        {
            deck.columnsAz[Math.Min(az++, deck.columnsAz.Count - 1)].cards.AddRange(suit);
        }
        cards.ForEach(c => c.isFaceUp = true);
        MainController main = Play.Main;
        // Each controller redraws from the rewritten lists, so later taps and screen dumps find
        // the cards where `Arrange` put them.
        main.boardController.UpdateView(true);
        main.drawController.UpdateView(true);
        main.discardController.UpdateView(true);
        main.azController.UpdateView(true);
        main.auxiliaryController.UpdateView(true);
    }

    static string Tap(string card)
    {
        // `Play.At` turns the card's place into the position string that the tap command takes;
        // the command's output is returned.
        return Play.Run("tap " + Play.At(Card(card)));
    }

    /// <summary>
    /// From Main, deals a game of the mode and brings it to the board Heart King + Spade King, Heart
    /// Queen, which is won by taking the Spade King home; tapping the Heart Queen first is one more
    /// move, with a prize coin. Spider is brought to a run King to Two and its Ace, won by dropping
    /// the Ace on the Two. Returns the screen.
    /// </summary>
    static string Win(string mode, params string[] taps)
    {
        Play.Run("press " + mode, "wait 3");
        if (mode == "Spider")
        {
            string suit = Play.Deck.deck[0].suit + " ";
            Arrange(null, string.Join(",", Enum.GetNames(typeof(EnumCard.Value)).Reverse().Take(12).Select(v => suit + v)), suit + "Ace");
            List<Pile> board = Play.Deck.columnsBoard;
            // Column 1 holds only the Ace, so its card 0 is dragged onto the top card of column 0,
            // the Two.
            return Play.Run("drag " + Play.At(board[1].cards[0]) + " " + Play.At(board[0].cards.Last()), "show");
        }
        Arrange(null, "Heart King,Spade King", "Heart Queen");
        foreach (string card in taps)
        {
            // Each extra tap, together with a fresh dump, must not bring up the win screen, since
            // only the Spade King move should end the game.
            Assert.DoesNotContain("UI Win", Tap(card) + Play.Run("show"));
        }
        return Tap("Spade King") + Play.Run("show");
    }

    [Fact]
    public void WinScreenShowsScoreTimeAndMovesAndItsButtonsOpenMainOrDealAgain()
    {
        Isolated.Run(() =>
        {
            Play.ToMain();
            Play.Run("press Klondike", "wait 3");
            Arrange(null, "Heart King,Spade King", "Heart Queen");
            Tap("Heart Queen");
            // The two wait steps before the winning tap are what the `time >= 2` check below
            // relies on.
            string screen = Play.Run("wait 2") + Tap("Spade King") + Play.Run("show");
            ScoreboardController scoreboard = Play.Main.scoreboardController;
            Assert.True(scoreboard.time >= 2);
            // The Values text holds points, formatted time and move count, split by escaped
            // newlines; the count is 2, for the Heart Queen tap and the Spade King tap.
            Assert.Contains("UI Win(Clone)/Panel/Values (0.00, 0.00) text=\"" + scoreboard.points + "\\n" + ScoreboardController.TimeFormat(scoreboard.time) + "\\n2\"", screen);
            Assert.Equal(0, Time.timeScale);
            // Three more waits leave the shown time unchanged, so the clock stopped at the win
            // while `timeScale` was 0.
            Assert.Contains("Time: " + ScoreboardController.TimeFormat(scoreboard.time) + "\"", Play.Run("wait 3", "show"));

            screen = Play.Run("press New Game", "wait 3", "show");
            Assert.StartsWith("scene Game", screen);
            Assert.DoesNotContain("UI Win", screen);
            // 24 cards back in the stock show that New Game dealt afresh and replaced the arranged
            // piles.
            Assert.Equal(24, Play.Deck.draw.cards.Count);
            Assert.Equal(1, Time.timeScale);

            Arrange(null, "Heart King,Spade King", "Heart Queen");
            Tap("Spade King");
            Assert.StartsWith("scene Main", Play.Run("press Main", "wait 1", "show"));
            Assert.Equal(1, Time.timeScale);
        });
    }

    static string Records(string screen)
    {
        // Keeps only the Mode and Score lines of the records panel clones, cuts each after
        // `text="`, and drops the closing quote. Joined in screen order, this gives pairs such as
        // "Klondike 51792".
        return string.Join(" ", screen.Split('\n').Where(l => l.Contains("PanelTypeGame(Clone)/Mode (") || l.Contains("PanelTypeGame(Clone)/Score ("))
            .Select(l => l.Substring(l.IndexOf("text=\"") + 6).TrimEnd('"')));
    }

    [Fact]
    public void RecordsKeepTheLastAndBestGameOfEachModeAcrossARestart()
    {
        // The same folder goes to both runs, so the second starts on data saved by the first.
        string folder = Directory.CreateTempSubdirectory("win-").FullName;
        Isolated.Run(() =>
        {
            Play.ToMain();
            // Two moves score 51792, one move 51896: the best game is replaced by a higher score only.
            foreach (var game in new[] { new[] { "Klondike", "Heart Queen" }, new[] { "Spider" }, new[] { "Klondike" }, new[] { "Klondike", "Heart Queen" } })
            {
                Assert.Contains("UI Win", Win(game[0], game.Skip(1).ToArray()));
                Play.Run("press Main", "wait 1");
            }
            // Records hold the last game of each mode: the last Klondike win took two moves.
            Assert.Equal("Klondike 51792 Spider 103792", Records(Play.Run("press Records", "show")));
        }, folder);
        Isolated.Run(() =>
        {
            Play.ToMain();
            Assert.Equal("Klondike 51792 Spider 103792", Records(Play.Run("press Records", "show")));
            // Best Games keep the third, one-move Klondike win, since the later two-move score was
            // lower.
            Assert.Equal("Klondike 51896 Spider 103792", Records(Play.Run("press Best Games", "show")));
        }, folder);
    }

    [Fact]
    public void BonusTopsThePrizeCoinsUpToFourAndIsSaved()
    {
        string folder = Directory.CreateTempSubdirectory("win-").FullName;
        Isolated.Run(() =>
        {
            Play.ToMain();
            Play.Run("press Klondike", "wait 3");
            Arrange(null, "Heart King,Spade King", "Heart Queen");
            Tap("Heart Queen");
            // The prize coin from the Heart Queen tap is already in the store; the win then lifts
            // the store's coins to 4, while the prize controller still counts one.
            Assert.Equal(1, ManagerStore.dataStore.coins);
            Tap("Spade King");
            Assert.Equal(1, Play.Main.prizeCoinController.countCoins);
            Assert.Equal(4, ManagerStore.dataStore.coins);
        }, folder);
        Isolated.Run(() =>
        {
            // After a restart on the same folder, Main shows the four saved coins.
            Assert.Contains("Coins/Value (0.00, 0.00) text=\"4\"", Play.ToMain());
        }, folder);
    }

    [Fact]
    public void WinsCountOnALaterDayThanThePremiumRewardWithServerTimeUpToFive()
    {
        Isolated.Run(() =>
        {
            Play.ToMain();
            Win("Klondike");
            Assert.Contains("Premium/Count (0.00, 0.00) text=\"1/5\"", Play.Run("press Main", "wait 1", "show"));
            // Count before, days since the premium reward, server time known: count after.
            foreach (int[] c in new[] { new[] { 4, 1, 1, 5 }, new[] { 5, 1, 1, 5 }, new[] { 0, 0, 1, 0 }, new[] { 0, 1, 0, 0 } })
            {
                ManagerStore.dataStore.accountWonGames = c[0];
                ManagerStore.dataStore.lastPremiumReward = TimeManager.instance.getTime().AddDays(-c[1]);
                // The private static flag is set by reflection to switch whether server time
                // counts as obtained.
                typeof(TimeManager).GetField("serverTimeObtained", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, c[2] == 1);
                Win("Klondike");
                Assert.Equal(c[3], ManagerStore.dataStore.accountWonGames);
                Play.Run("press Main", "wait 1");
            }
        });
    }

    static List<MissionRecord> Assign(ModeTypeEnum type, params MissionEnum[] codes)
    {
        // Builds one record per code, of the given mission kind, dated now, in the order given.
        return codes.Select(code => new MissionRecord(code, type, TimeManager.instance.getTime())).ToList();
    }

    static string Counts()
    {
        MissionStore store = MissionHelper.missionStore;
        // Each list becomes its counts written digit after digit, with lists separated by spaces;
        // an empty list gives an empty string, so three empty lists give two spaces.
        return string.Join(" ", new[] { store.threeDayMissionRecord, store.weeklyMissionRecord, store.tutorialMissionRecord }.Select(list => string.Concat(list.Select(r => r.count))));
    }

    [Fact]
    public void WinsAndPlayCreditTheAssignedMissionsWhichPayOnce()
    {
        Isolated.Run(() =>
        {
            Play.ToMain();
            MissionStore store = MissionHelper.missionStore;
            store.threeDayMissionRecord = Assign(ModeTypeEnum.ThreeDay, MissionEnum.KlondikeMode_Win7Minutes, MissionEnum.KlondikeMode_WinInLess150Moves,
                MissionEnum.KlondikeMode_WinMode3Cards, MissionEnum.GeneralMode_WinWithoutHelp, MissionEnum.GeneralMode_Win4TimesInARow, MissionEnum.FreeCellMode_WinUsingOnly3Freecell);
            store.weeklyMissionRecord = Assign(ModeTypeEnum.Weekly, MissionEnum.KlondikeMode_Win3Minutes, MissionEnum.GeneralMode_Win20GamesBeforeFinishWeekend,
                MissionEnum.FreeCellModel_Win10GamesBeforeFinishWeekend);
            store.tutorialMissionRecord = Assign(ModeTypeEnum.Tutorial, MissionEnum.Tutorial_Klondike_Freecell_4AsesInTheFoundationSpaces, MissionEnum.Tutorial_General_50NewColumnsInAnEmptySpace,
                MissionEnum.Tutorial_Klondike_Play10MatchesInMode1Card, MissionEnum.Tutorial_FreeCell_Use100Freecell, MissionEnum.Tutorial_Spider_UseAllCardsInStock);

            // Klondike, drawing one: the waste's King to an empty column, then the Spade King to a new column wins.
            Play.Run("press Klondike", "wait 3");
            Arrange("Heart King", "Heart Queen,Spade King");
            Tap("Heart King");
            Assert.Contains("UI Win", Play.Run("drag " + Play.At(Card("Spade King")) + " " + Play.At(TypePile.PileType.Board, 2), "show"));
            // Drawing one leaves the three-card mission at 0, and the King moved to an empty
            // column credits the new-column tutorial; the FreeCell missions stay at 0.
            Assert.Equal("110110 110 11100", Counts());

            // FreeCell: the Spade King to a free cell wins.
            Play.Run("press Main", "wait 1", "press FreeCell", "wait 3");
            Arrange(null, "Heart King,Spade King");
            Assert.Contains("UI Win", Play.Run("drag " + Play.At(Card("Spade King")) + " " + Play.At(TypePile.PileType.Auxiliary, 0), "show"));
            // The FreeCell win raises the general win missions to 2 and credits the three FreeCell
            // missions.
            Assert.Equal("110121 121 11110", Counts());

            // Spider: five deals use up the stock.
            Play.Run("press Main", "wait 1", "press Spider", "wait 3");
            for (int i = 0; i < 5; i++)
            {
                Play.Run("tap " + Play.At(TypePile.PileType.Draw));
            }
            Assert.Empty(Play.Deck.draw.cards);
            // Only the tutorial stock mission changes, from 0 to 1.
            Assert.Equal("110121 121 11111", Counts());

            DateTime today = TimeManager.instance.getTime();
            MissionResume resume = MissionHelper.Resume(today);
            Assert.Equal(new[] { 7, 7, 0 }, new[] { resume.completed, resume.completedAndNotClaimed, resume.expired });
            Assert.Equal(5, MissionHelper.GetReward(MissionEnum.KlondikeMode_Win7Minutes));
            // A second claim of the same mission pays 0, and the in-a-row mission, counted 2, pays
            // nothing either.
            Assert.Equal(0, MissionHelper.GetReward(MissionEnum.KlondikeMode_Win7Minutes));
            Assert.Equal(0, MissionHelper.GetReward(MissionEnum.GeneralMode_Win4TimesInARow));
            resume = MissionHelper.Resume(today);
            // Claiming leaves the completed count at 7 and lowers the unclaimed count by one.
            Assert.Equal(new[] { 7, 6, 0 }, new[] { resume.completed, resume.completedAndNotClaimed, resume.expired });
        });
    }

    [Fact]
    public void MissionsAreAssignedWithServerTimeAndResetOrReplacedByTheirCalls()
    {
        Isolated.Run(() =>
        {
            FieldInfo serverTime = typeof(TimeManager).GetField("serverTimeObtained", BindingFlags.NonPublic | BindingFlags.Static);
            // `Player.Start` is used here instead of `Play.ToMain`, so the flag can be cleared
            // before Main loads; without server time no missions are assigned.
            Player.Start();
            serverTime.SetValue(null, false);
            Assert.StartsWith("scene Main", Player.Run("wait 3") + Player.Run("show"));
            MissionStore store = MissionHelper.missionStore;
            Assert.Equal("  ", Counts());
            serverTime.SetValue(null, true);
            // Once server time is known, opening a game and going Home assigns one mission to each
            // list.
            Play.Run("press Klondike", "wait 3", "key escape", "press Home", "wait 1");
            Assert.Equal(new[] { MissionEnum.SpiderMode_Win7Minutes, MissionEnum.GeneralModel_Open10Envelopes, MissionEnum.Tutorial_Klondike_Freecell_4AsesInTheFoundationSpaces },
                new[] { store.threeDayMissionRecord.Single().code, store.weeklyMissionRecord.Single().code, store.tutorialMissionRecord.Single().code });

            // A reset clears a mission in progress, and a completed one only when forced.
            MissionHelper.AddValueMission(MissionEnum.GeneralModel_Open10Envelopes, 3);
            MissionHelper.AddValueMission(MissionEnum.SpiderMode_Win7Minutes);
            MissionHelper.MissionReset(MissionEnum.GeneralModel_Open10Envelopes);
            MissionHelper.MissionReset(MissionEnum.SpiderMode_Win7Minutes);
            // The envelope count of 3 is cleared, while the completed Spider mission keeps its 1
            // until the forced reset.
            Assert.Equal("1 0 0", Counts());
            MissionHelper.MissionReset(MissionEnum.SpiderMode_Win7Minutes, true);
            Assert.Equal("0 0 0", Counts());

            // A three-day mission expires from its fourth day and is replaced by the next in turn.
            DateTime today = TimeManager.instance.getTime();
            store.threeDayMissionRecord[0].date = today.AddDays(-4);
            // Dated four days back, the mission counts as expired until `ExpiredMissionChange`
            // replaces it.
            Assert.Equal(1, MissionHelper.Resume(today).expired);
            Assert.Equal(MissionEnum.KlondikeMode_WinInLess150Moves, MissionHelper.ExpiredMissionChange(store.threeDayMissionRecord[0], today).code);
            Assert.Equal(0, MissionHelper.Resume(today).expired);
            // A date saved under one device culture reads the same under another.
            CultureInfo culture = CultureInfo.CurrentCulture;
            DateTime saved = new DateTime(2026, 1, 13, 8, 30, 0);
            store.threeDayMissionRecord[0].date = saved;
            // The culture is switched only around the read, and `finally` restores it so later
            // code runs under the saved culture.
            CultureInfo.CurrentCulture = new CultureInfo("en-GB");
            try
            {
                Assert.Equal(saved, store.threeDayMissionRecord[0].date);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            store.indexTutorial = 10;
            // With `indexTutorial` at 10, no tutorial mission follows, so the change gives null
            // and removes the record.
            Assert.Null(MissionHelper.ExpiredMissionChange(store.tutorialMissionRecord[0], today));
            Assert.Empty(store.tutorialMissionRecord);
        });
    }

    [Fact]
    public void RateUsShowsAfterAWinUntilAnswered()
    {
        Isolated.Run(() =>
        {
            Play.ToMain();
            Assert.Contains("UI Rate Us(Clone)/Panel/Rate", Win("Klondike"));
            // Later only closes the prompt; the next win shows it again.
            Assert.DoesNotContain("UI Rate Us", Play.Run("press Later", "show"));
            Play.Run("press Main", "wait 1");
            Assert.Contains("UI Rate Us(Clone)/Panel/Rate", Win("Klondike"));
            Assert.DoesNotContain("UI Rate Us", Play.Run("press Rate", "show"));
            Assert.Contains("log: open http://play.google.com/store/apps/details?id=", Play.Log);
            // Answering Rate stores `RateUs` as 1 in `PlayerPrefs` and logs the opening of the
            // store page, after which a win no longer shows the prompt.
            Assert.Equal(1, PlayerPrefs.GetInt("RateUs"));
            Play.Run("press Main", "wait 1");
            Assert.DoesNotContain("UI Rate Us", Win("Klondike"));
        });
    }
}
