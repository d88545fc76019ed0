/*
 * Tests the main menu, the card collection, the records, the premium reward and the in-game menu
 * by driving the scripted player. Each test body runs inside Isolated.Run, so static game state
 * and the data folder start empty. Where needed, the body seeds saved data first, reaches the main
 * scene with Play.ToMain, and then feeds presses, keys, taps and waits to Play.Run. Checks read
 * the screen text that Play.Run returns, static state such as ManagerStore, GlobalSettings and
 * Time.timeScale, the saved JSON and Play.Log. A screen line holds an object path, a position and
 * then its text, sprite or button state.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    // Writes the saved data as the game keeps it, before the player starts on it.
    private static void Seed(DataStore store)
    {
        // Call this before Play.ToMain so the game loads the seeded values at start; the same key
        // and JsonUtility format are what the tests read back with FromJson to check what was
        // saved.
        PlayerPrefs.SetString("JSON_DATA_STORE", JsonUtility.ToJson(store));
    }

    /// <summary>
    /// The trailing \n in the expected button lines keeps "button" from also matching
    /// "button(disabled)".
    /// </summary>
    [Fact]
    public void BottomBarTilesAndEscape()
    {
        Isolated.Run(() =>
        {
            string screen = Play.ToMain();
            Assert.Contains("Tiles/Modes (0.00, 0.00) button(disabled)", screen);
            Assert.Contains("Tiles/Collection (0.00, 0.00) button\n", screen);
            Assert.Contains("Tiles/Records (0.00, 0.00) button\n", screen);
            Assert.Contains("ModeGame(Clone)/Klondike", screen);

            // The number after a repeated object name picks among same-named clones; the second
            // item card opens the popup titled Deck 02.
            screen = Play.Run("press Collection", "press Item Card(Clone) 2", "show");
            Assert.Contains("PopUp Collection(Clone)/Popup/Title (0.00, 0.00) text=\"Deck 02\"", screen);

            // The first Escape closes the popup and leaves the collection; the second goes back.
            screen = Play.Run("key escape", "show");
            Assert.DoesNotContain("PopUp Collection", screen);
            Assert.Contains("Collection(Clone)/Panel Collection(Clone)", screen);
            screen = Play.Run("key escape", "show");
            Assert.DoesNotContain("Panel Collection", screen);
            Assert.Contains("ModeGame(Clone)/Klondike", screen);
            Assert.Contains("Tiles/Collection (0.00, 0.00) button\n", screen);
            Assert.Contains("Tiles/Modes (0.00, 0.00) button(disabled)", screen);
            // Play.Log collects the game's log across the whole run, so this covers both Escapes
            // and the popup.
            Assert.DoesNotContain("error", Play.Log);
        });
    }

    [Fact]
    public void GameModeShowsLoadingAndOpensThatMode()
    {
        // Pressing a mode first stays in the Main scene with a loading view; only after waiting
        // does the Game scene open with the mode set in GlobalSettings.
        Isolated.Run(() =>
        {
            Play.ToMain();
            string screen = Play.Run("press FreeCell", "show");
            Assert.StartsWith("scene Main", screen);
            Assert.Contains("Loading", screen);
            Assert.StartsWith("scene Game", Play.Run("wait 3", "show"));
            Assert.Equal(TypePile.ModeType.FreeCell, GlobalSettings.currentModeType);
            Assert.IsType<FreeCell>(Play.Mode);
        });
    }

    [Fact]
    public void CollectionPagesBuyAndActivate()
    {
        Isolated.Run(() =>
        {
            // Ten coins cover three buys and leave 1, as checked below, so each buy here costs 3
            // (10 - 3 × 3 = 1).
            Seed(new DataStore() { coins = 10 });
            Play.ToMain();
            string screen = Play.Run("press Collection", "show");
            Assert.Contains("text=\"Deck 01\"", screen);
            Assert.Contains("Style_6/naipe", screen);
            Assert.Contains("Style_31/naipe", screen);
            Assert.Contains("Style_32/naipe", screen);
            Assert.Contains("Premium", screen);

            // Paging is checked only by which style sprites appear: page 2 shows Style_7, Next
            // replaces it with Style_13, two Backs reach Style_2 and one more shows Style_30; Menu
            // Select 1 then returns to the first menu for the buying steps.
            Assert.Contains("Style_7/naipe", Play.Run("press Menu Select(Clone) 2", "show"));
            screen = Play.Run("press Next", "show");
            Assert.Contains("Style_13/naipe", screen);
            Assert.DoesNotContain("Style_7/naipe", screen);
            Assert.Contains("Style_2/naipe", Play.Run("press Back", "press Back", "show"));
            Assert.Contains("Style_30/naipe", Play.Run("press Back", "show"));
            Play.Run("press Menu Select(Clone) 1");

            screen = Play.Run("press Item Card(Clone) 2", "show");
            // Before any code of the deck is owned, the popup shows 0/3 and no Activate button.
            Assert.Contains("Popup/Amount (0.00, 0.00) text=\"0/3\"", screen);
            Assert.DoesNotContain("Popup/Activate", screen);
            screen = Play.Run("press Buy", "press Buy 2", "press Buy 3", "show");
            Assert.Contains("Popup/Amount (0.00, 0.00) text=\"3/3\"", screen);
            Assert.Contains("Coins/Value (0.00, 0.00) text=\"1\"", screen);
            Assert.DoesNotContain("Buy (0.00, 0.00) button\n", screen);
            // The saved JSON already holds the new coins and codes right after the buys, with no
            // scene change in between.
            DataStore saved = JsonUtility.FromJson<DataStore>(PlayerPrefs.GetString("JSON_DATA_STORE"));
            Assert.Equal(1, saved.coins);
            Assert.Equal(new[] { "C02_01", "C02_02", "C02_03" }, saved.simpleCardCodes);

            // Activate closes the popup and sets the chosen deck globally; a new Klondike game
            // then draws only Style_2 card backs.
            screen = Play.Run("press Activate", "show");
            Assert.DoesNotContain("PopUp Collection", screen);
            Assert.Equal(StyleDeck.StyleCard.Classic02, GlobalSettings.styleDeck);
            screen = Play.Run("press Modes", "press Klondike", "wait 3", "show");
            Assert.Contains("sprite=Sprites/Deck/Style_2/naipe", screen);
            Assert.DoesNotContain("Style_1/naipe", screen);
        });
    }

    [Fact]
    public void CollectionRefusesWithoutCoinsOrWhenOwned()
    {
        Isolated.Run(() =>
        {
            // Two coins are fewer than the 3 one buy costs, so the buy is refused with a message,
            // nothing is added and nothing is saved.
            Seed(new DataStore() { coins = 2 });
            Play.ToMain();
            string screen = Play.Run("press Collection", "press Item Card(Clone) 2", "press Buy", "show");
            Assert.Contains("text=\"You need more coins.\"", screen);
            Assert.Contains("Coins/Value (0.00, 0.00) text=\"2\"", screen);
            Assert.Contains("Popup/Amount (0.00, 0.00) text=\"0/3\"", screen);
            Assert.Empty(ManagerStore.dataStore.simpleCardCodes);
            Assert.DoesNotContain("commit saved game", Play.Log);

            // A code already held is not bought again, even with coins enough.
            ManagerStore.dataStore.coins = 10;
            ManagerStore.dataStore.simpleCardCodes.Add("C02_01");
            screen = Play.Run("wait 3", "press Buy", "show");
            Assert.Contains("text=\"Code Obtained.\"", screen);
            // Coins stay at 10 and the held code is not added a second time.
            Assert.Equal(10, ManagerStore.dataStore.coins);
            Assert.Single(ManagerStore.dataStore.simpleCardCodes);
        });
    }

    [Fact]
    public void RecordsEmptyThenSeeded()
    {
        Isolated.Run(() =>
        {
            Play.ToMain();
            // With no records, the list holds only the placeholder text.
            Assert.Contains("Records(Clone)/List/UIText(Clone) (0.00, 0.00) text=\"Aún no existen logros\"", Play.Run("press Records", "show"));
            // Each tab press fills the list again: the placeholder still shows once.
            string screen = Play.Run("press Best Games", "press Last Games", "show");
            Assert.Single(screen.Split('\n'), line => line.Contains("Aún no existen logros"));
        });
        // A second isolated run starts on a new empty data folder, so the seeded store below is
        // the only saved data.
        Isolated.Run(() =>
        {
            DataStore store = new DataStore();
            // lastGameRecord feeds the default tab, one panel per mode; historyRecord feeds Best
            // Games, which here shows only Klondike's 300.
            store.lastGameRecord.Add(TypePile.ModeType.Klondike, new GamePlayRecord() { score = 120, date = new DateTime(2024, 5, 1) });
            store.lastGameRecord.Add(TypePile.ModeType.Spider, new GamePlayRecord() { score = 40, date = new DateTime(2024, 5, 2) });
            store.historyRecord.Add(TypePile.ModeType.Klondike, new GamePlayRecord() { score = 300, date = new DateTime(2024, 4, 1) });
            Seed(store);
            Play.ToMain();
            string screen = Play.Run("press Records", "show");
            Assert.DoesNotContain("Aún no existen logros", screen);
            Assert.Contains("PanelTypeGame(Clone)/Mode (0.00, 0.00) text=\"Klondike\"", screen);
            Assert.Contains("PanelTypeGame(Clone)/Mode (0.00, 0.00) text=\"Spider\"", screen);
            Assert.Contains("PanelTypeGame(Clone)/Score (0.00, 0.00) text=\"120\"", screen);
            Assert.Contains("PanelTypeGame(Clone)/Score (0.00, 0.00) text=\"40\"", screen);

            screen = Play.Run("press Best Games", "show");
            Assert.Contains("PanelTypeGame(Clone)/Score (0.00, 0.00) text=\"300\"", screen);
            Assert.DoesNotContain("text=\"Spider\"", screen);
            Assert.DoesNotContain("text=\"120\"", screen);
        });
    }

    [Fact]
    public void UpperBarCoinsAndPremiumReward()
    {
        Isolated.Run(() =>
        {
            // Five won games show as 5/5 and enable the Premium button on the upper bar.
            Seed(new DataStore() { coins = 7, accountWonGames = 5 });
            string screen = Play.ToMain();
            Assert.Contains("Coins/Value (0.00, 0.00) text=\"7\"", screen);
            Assert.Contains("MenuBarUpper(Clone)/Premium (0.00, 0.00) button\n", screen);
            Assert.Contains("Premium/Count (0.00, 0.00) text=\"5/5\"", screen);

            // The reward saves, and the count shows what the store holds at that save.
            ManagerStore.dataStore.coins = 20;
            Play.Run("press Collection");
            screen = Play.Run("press Premium", "show");
            Assert.Contains("Coins/Value (0.00, 0.00) text=\"20\"", screen);
            Assert.Contains("MenuBarUpper(Clone)/Premium (0.00, 0.00) button(disabled)", screen);
            Assert.Contains("Premium/Count (0.00, 0.00) text=\"0/5\"", screen);
            Assert.DoesNotContain("Panel Collection", screen);
            Assert.Contains("ModeGame(Clone)/Klondike", screen);

            // Exactly one premium code is granted. It is listed as unseen and counts once toward
            // the envelope mission, and the reward date saved matches TimeManager's current date.
            string code = Assert.Single(ManagerStore.dataStore.premiumCardCodes);
            Assert.Equal(new[] { code }, GlobalSettings.LoadUnseenCards());
            Assert.Equal(1, Mission.MissionHelper.MissionInformation(Mission.MissionEnum.GeneralModel_Open10Envelopes).missionRecord.count);
            DataStore saved = JsonUtility.FromJson<DataStore>(PlayerPrefs.GetString("JSON_DATA_STORE"));
            Assert.Equal(0, saved.accountWonGames);
            Assert.Equal(new[] { code }, saved.premiumCardCodes);
            Assert.Equal(TimeManager.instance.getTime().Date, saved.lastPremiumReward.Date);

            // The new code shows a badge on its premium deck until the deck's popup is opened.
            screen = Play.Run("press Collection", "show");
            Assert.Contains("New/Count (0.00, 0.00) text=\"1\"", screen);
            // The test maps codes starting with Brown to premium deck 7 and any other code to deck
            // 8.
            string deck = code.StartsWith("Brown") ? "7" : "8";
            screen = Play.Run("press Item Card(Clone) " + deck, "show");
            Assert.Contains("Popup/Amount (0.00, 0.00) text=\"1/3\"", screen);
            screen = Play.Run("press Close", "show");
            Assert.DoesNotContain("New/Count", screen);
            Assert.Empty(GlobalSettings.LoadUnseenCards());
        });
    }

    [Fact]
    public void InGameMenuResetHomeAndEscape()
    {
        Isolated.Run(() =>
        {
            // Escape pauses the game by setting timeScale to 0, and a second Escape restores it to
            // 1.
            Play.NewGame("Spider");
            Deck first = Play.Deck;
            string screen = Play.Run("key escape", "show");
            Assert.Contains("Menu(Clone)/Reset", screen);
            Assert.Equal(0, Time.timeScale);
            screen = Play.Run("key escape", "show");
            Assert.DoesNotContain("Menu(Clone)", screen);
            Assert.Equal(1, Time.timeScale);

            // Reset reloads the Game scene with a new Deck of the same mode and logs one banner
            // removal; Home logs a second one. Split yields one more part than there are matches,
            // hence the - 1.
            Assert.DoesNotContain("banner removed", Play.Log);
            screen = Play.Run("key escape", "press Reset", "wait 1", "show");
            Assert.StartsWith("scene Game", screen);
            Assert.DoesNotContain("Menu(Clone)", screen);
            Assert.NotSame(first, Play.Deck);
            Assert.IsType<Spider>(Play.Mode);
            Assert.Equal(1, Time.timeScale);
            Assert.Contains("Ads: banner removed", Play.Log);

            screen = Play.Run("key escape", "press Home", "wait 1", "show");
            Assert.StartsWith("scene Main", screen);
            Assert.Equal(2, Play.Log.Split("Ads: banner removed").Length - 1);
            Assert.Equal(1, Time.timeScale);
        });
    }

    [Fact]
    public void EscapeLeavesTheWinScreenAlone()
    {
        Isolated.Run(() =>
        {
            // This builds a game one move from winning. Every pile is emptied and the Spade King
            // is put alone on the first board column. All other cards are sorted by value and
            // grouped by suit onto the four foundations; GroupBy keeps the sorted order inside
            // each group, so each foundation runs from Ace upward. The UpdateView calls redraw
            // both areas before the King is tapped to finish the game.
            Play.NewGame("Klondike");
            Deck deck = Play.Deck;
            var cards = deck.deck;
            foreach (Pile pile in deck.columnsAz.Concat(deck.columnsBoard).Concat(new[] { deck.draw, deck.discard }))
            {
                pile.cards.Clear();
            }
            Card king = cards.First(c => c.name == "Spade King");
            deck.columnsBoard[0].cards.Add(king);
            int az = 0;
            foreach (var suit in cards.Where(c => c != king).OrderBy(c => c.value).GroupBy(c => c.suit))
            {
                deck.columnsAz[az++].cards.AddRange(suit);
            }
            cards.ForEach(c => c.isFaceUp = true);
            Play.Main.boardController.UpdateView(true);
            Play.Main.azController.UpdateView(true);
            Assert.Contains("UI Win", Play.Run("tap " + Play.At(king), "show"));

            // While the win screen is shown, Escape opens no menu and timeScale stays at 0.
            string screen = Play.Run("key escape", "show");
            Assert.Contains("UI Win", screen);
            Assert.DoesNotContain("Menu(Clone)", screen);
            Assert.Equal(0, Time.timeScale);
        });
    }
}
